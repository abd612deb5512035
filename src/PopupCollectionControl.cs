/*
 * Drives a tabbed collection popup with a costume collection tab, a pet collection tab, a paged
 * list of every costume collection, and a costume preview with a 3D character model. Awake caches
 * scene references and sums the buffs of already-active pet collections. Each tab's display prefab
 * is instantiated lazily the first time its toggle turns on, then only shown or hidden.
 * Activation, apply and shuffle requests leave through the public events, and the matching public
 * methods (ActivatePetCollection, ApplyCostumeCollection, ShuffleCostumeCollection) are called
 * back to update Config state and redraw. The character data, tables and localized strings all
 * come from Config.instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

public class PopupCollectionControl : MonoBehaviour
{
	#region Delegate and Event 
	/// <summary>
	/// Raised by each pet collection row's button with that row's 1-based collection id;
	/// ActivatePetCollection expects ActivatePetCollectionId to hold the same id when the result
	/// comes back.
	/// </summary>
	public delegate void SendPetCollectionActivateDelegate(int nPetCollectionId);
	public event SendPetCollectionActivateDelegate SendPetCollectionActivateEvent;
	/// <summary>
	/// Raised by the costume tab's activate button with the character's current collection id and
	/// whether every entry of that collection has isComplete set.
	/// </summary>
	public delegate void SendCostumeCollectionApplyDelegate(int nCostumeCollectionId, bool bCollectionFinish);
	public event SendCostumeCollectionApplyDelegate SendCostumeCollectionApplyEvent;
	public delegate void PlaySoundDelegate(string sSound);
	public event PlaySoundDelegate PlaySound;
	/// <summary>
	/// Used here to show a localized message centered, with a type argument of 1.
	/// </summary>
	public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
	public event ToastingDelegate ToastingEvent;
	/// <summary>
	/// Raised by the costume tab's shuffle button; the new collection is then applied through
	/// ShuffleCostumeCollection.
	/// </summary>
	public delegate void SendCostumeCollectionShuffleDelegate();
	public event SendCostumeCollectionShuffleDelegate SendCostumeCollectionShuffleEvent;
	public delegate void SendCostumeProductBuy(int nMasterId, int nProductId);
	public event SendCostumeProductBuy SendCostumeProductBuyEvent;
	#endregion

	#region Field 
	private Transform m_trnfBg;
	/// <summary>
	/// Content of the pet tab's scroll view; rows under it are named Collection0, Collection1 and
	/// so on, and ActivatePetCollection looks them up by that name.
	/// </summary>
	private Transform m_trnfContent;
	/// <summary>
	/// The next five references belong to the paged collection list (display 2) and are set once in
	/// InitCollectionListDisplay, then reused by the Prev and Next handlers.
	/// </summary>
	private Transform m_trnfCollectionListContent;
	private Transform m_trnfCollectionListAttr;
	private Transform m_trnfRankImage;
	private Transform m_trnfSortNoText;
	private Transform m_trnfCollectionTitleText;
	/// <summary>
	/// Card content and attribute content of the costume tab (display 0), set in
	/// InitCostumeCollectionDisplay and used again by ShuffleCostumeCollection.
	/// </summary>
	private Transform m_trnfCollectionContent;
	private Transform m_trnfCollectionAttr;
	/// <summary>
	/// Holder for the preview camera (child 0) and, once loaded, the character model (child 1).
	/// </summary>
	private Transform m_trnfMdl;
	
	/// <summary>
	/// One slot per tab index; a slot stays null until ChangeDisplay builds that tab. Tab 4 is not
	/// built here because it hands off to the costume popup.
	/// </summary>
	private Transform[] m_trnfDisplay = new Transform[5];
	
	/// <summary>
	/// Text components under the list tab's attribute content, cleared each time the page is
	/// redrawn.
	/// </summary>
	private Text[] m_txtAttrText;
	
	private int ActivePetCollectionCount;
	private int TotalPetCollectionCount;
	
	/// <summary>
	/// Summed buff value per attribute id over all active pet collections; AttrIdList holds the
	/// same keys as a list so the pet tab can draw one option row per key.
	/// </summary>
	private Dictionary<int, float> PetBuffList = new Dictionary<int, float>();
	private List<int> AttrIdList = new List<int>();
	
	/// <summary>
	/// Working state for the paged list; after a redraw these hold the values from the last entry
	/// processed.
	/// </summary>
	private CostumeCollection costumeCollection;
	private Costume costume;
	private List<CostumeCollectionBuff> costumeCollectionBuffList = new List<CostumeCollectionBuff>();
	private List<CostumeSeries> costumeSeriesList = new List<CostumeSeries>();
	private List<CostumeCollectionEntry> costumeCollectionEntryList = new List<CostumeCollectionEntry>();
	private List<int> CostumeSeriesId = new List<int>();

	/// <summary>
	/// 1-based page matched against CostumeCollection.SortNo, so pages run from 1 to
	/// MaxCollectionListCount.
	/// </summary>
	private int CurrentCollectionListIdx = 1;
	private int MaxCollectionListCount = 0;

	/// <summary>
	/// Set to true before a costume collection is rebuilt and cleared by any entry that is not
	/// complete.
	/// </summary>
	private bool bCostumeCollectionFinish = true;

	/// <summary>
	/// Guard the two help popups so each builds its content only on its first open.
	/// </summary>
	private bool bFirstOpen = true;
	private bool bFirstOpen2 = true;

	/// <summary>
	/// Id of the pet collection being activated; -1 means none, and ActivatePetCollection resets it
	/// to -1 when done.
	/// </summary>
	public int ActivatePetCollectionId = -1;
	public Character m_character;
	/// <summary>
	/// Costume chosen in the preview tab; 0 means none selected, which makes the preview show
	/// equipped gear instead of a costume.
	/// </summary>
	int m_nSelectedCostumeId = 0;
	GameUI m_gameUI;
	#endregion

	/// <summary>
	/// Caches scene references and precomputes pet buff totals before any tab is drawn; the tabs
	/// read PetBuffList and AttrIdList later.
	/// </summary>
	private void Awake ()
	{
		m_trnfBg = this.transform.Find("PopupBackground");
		m_trnfMdl = this.transform.Find("CharacterModel");

		// A GameObject named GameUI must exist in the scene, or GetComponent below throws.
		m_character = Config.instance.SelectedPlayCharacter;

		m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI> ();

		MaxCollectionListCount = Config.instance.CostumeCollectionList.Count;

		// InitToggle hooks the listeners that build displays, so the strings and toggles are set
		// up before any tab can open.
		InitString ();
		InitToggle ();

		// Sums the buffs of every already-active pet collection by attribute, e.g. one collection
		// giving attribute 5 a value of 10 and another giving it 2.5 leaves PetBuffList[5] = 12.5.
		List<PetCollection> petCollections = Config.instance.PetCollectionList.FindAll(p=> p.IsActivate == true);
		List<PetCollectionBuff> curPetCollectionBuffs = new List<PetCollectionBuff>();

		TotalPetCollectionCount = Config.instance.PetCollectionList.Count;
		ActivePetCollectionCount = petCollections.Count;

		for(int i=0;i<petCollections.Count;i++)
		{
			curPetCollectionBuffs = Config.instance.PetCollectionBuffList.FindAll(p=>p.PetCollectionId == petCollections[i].PetCollectionId);
			for(int j=0;j<curPetCollectionBuffs.Count;j++)
			{
				// A key is added on first sight and accumulated afterwards, since Dictionary.Add
				// throws on a duplicate key.
				if(PetBuffList.ContainsKey(curPetCollectionBuffs[j].AttrId))
				{
					PetBuffList[curPetCollectionBuffs[j].AttrId] += curPetCollectionBuffs[j].Value;
				}
				else
				{
					PetBuffList.Add(curPetCollectionBuffs[j].AttrId, curPetCollectionBuffs[j].Value);
				}
			}
		}

		Dictionary<int, float>.Enumerator attrIter = PetBuffList.GetEnumerator();
		while(attrIter.MoveNext())
		{
			AttrIdList.Add(attrIter.Current.Key);	
		}
	}
	
	/// <summary>
	/// Fills the title and five tab labels from the localized dictionary; a missing key throws
	/// KeyNotFoundException.
	/// </summary>
	private void InitString()
	{
		m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_001"];
		m_trnfBg.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_002"];
		m_trnfBg.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_003"];
		m_trnfBg.Find("Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A41_BTN_002"];
		m_trnfBg.Find("Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A41_BTN_003"];
		m_trnfBg.Find("Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A41_BTN_004"];
	}
	
	/// <summary>
	/// Hides the second tab until the character's MainQuestId reaches 13, then makes every toggle
	/// call OnValueChangedLeftMenu.
	/// </summary>
	private void InitToggle()
	{
		Transform trnfToggles = m_trnfBg.Find("Toggles");
		if(Config.instance.SelectedPlayCharacter.MainQuestId < 13)
		{
			trnfToggles.Find("Toggle1").gameObject.SetActive(false);
		}
		else
		{
			trnfToggles.Find("Toggle1").gameObject.SetActive(true);
		}
		// Looks each toggle up as "Toggle" + i, so the children under Toggles must be named
		// Toggle0, Toggle1 and so on without gaps.
		for(int i=0;i<trnfToggles.childCount;i++)
		{
			// A C# for-loop shares one variable across iterations, so each lambda needs its own
			// copy; without idx every listener would read the final count.
			int idx = i;
			// Clearing first keeps a repeated call from stacking duplicate handlers on the same
			// toggle.
			trnfToggles.Find(("Toggle" + idx)).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			trnfToggles.Find(("Toggle" + idx)).GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) {
					OnValueChangedLeftMenu(trnfToggles.Find("Toggle" + idx).GetComponent<Toggle>());
				});
		}
	}
	
	/// <summary>
	/// Applies a pet collection activation after it is confirmed. It needs ActivatePetCollectionId
	/// set to a valid id and the pet tab (display 1) already built, because it edits that tab's
	/// rows and buff list.
	/// </summary>
	public void ActivatePetCollection()
	{
		PetCollection curPetCollection = Config.instance.PetCollectionList.Find(p=>p.PetCollectionId == ActivatePetCollectionId);
		List<PetCollectionBuff> curPetCollectionBuffs = Config.instance.PetCollectionBuffList.FindAll(p=>p.PetCollectionId == ActivatePetCollectionId);
		
		Transform trnfBuffContent = m_trnfDisplay[1].Find("ImageInfo/Scroll View/Viewport/Content");
		
		ToastingEvent(Config.instance.Dic["A41_TXT_015"], 1, ToastPosition.Center);
		
		// The count and buff totals are updated in place, the same way Awake builds them, so the
		// numbers stay current without reloading every collection.
		ActivePetCollectionCount++;
		for(int i=0;i<curPetCollectionBuffs.Count;i++)
		{
			if(PetBuffList.ContainsKey(curPetCollectionBuffs[i].AttrId))
			{
				PetBuffList[curPetCollectionBuffs[i].AttrId] += curPetCollectionBuffs[i].Value;
			}
			else
			{
				PetBuffList.Add(curPetCollectionBuffs[i].AttrId, curPetCollectionBuffs[i].Value);
			}
		}
		
		// AttrIdList is rebuilt from the keys because activation can add attributes that weren't
		// there before.
		Dictionary<int, float>.Enumerator attrIter = PetBuffList.GetEnumerator();
		AttrIdList.Clear();
		while(attrIter.MoveNext())
		{
			AttrIdList.Add(attrIter.Current.Key);	
		}
		
		// Destroy is deferred until the end of the frame, so childCount and the indices stay
		// stable while this loop runs.
		for(int i=0;i<trnfBuffContent.childCount;i++)
		{
			Destroy(trnfBuffContent.GetChild(i).gameObject);
		}
		for(int i=0;i<AttrIdList.Count;i++)
		{
			// One Option row per attribute, showing the summed value from PetBuffList.
			GameObject objectBuff = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "Option"));
			RectTransform rectBuff = objectBuff.GetComponent<RectTransform>();
			rectBuff.name = "Option" + i;
			rectBuff.SetParent(trnfBuffContent);
			rectBuff.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rectBuff.sizeDelta = new Vector2 (100f, 100f);
			rectBuff.localScale = new Vector3 (1f, 1f, 1f);
			rectBuff.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rectBuff.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(AttrIdList[i]);
			rectBuff.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrIdList[i], PetBuffList[AttrIdList[i]]);
		}
		
		// Marking the Config entry active makes later redraws of the pet tab, and Awake on the
		// next open, count this collection.
		curPetCollection.IsActivate = true;
		
		// Rows are named by zero-based position, so collection id 3 maps to Collection2; the row
		// is dimmed, disabled and relabelled.
		m_trnfContent.Find(("Collection" + (ActivatePetCollectionId-1).ToString() + "/Button/dim")).gameObject.SetActive(true);
		m_trnfContent.Find(("Collection" + (ActivatePetCollectionId-1).ToString() + "/Button")).GetComponent<Button>().interactable = false;
		m_trnfContent.Find(("Collection" + (ActivatePetCollectionId-1).ToString() + "/Button/Text")).GetComponent<Text>().text = Config.instance.Dic["A41_TXT_007"];
		
		m_trnfDisplay[1].Find("ImageInfo/NumText").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_018"], ActivePetCollectionCount, TotalPetCollectionCount);	
		ActivatePetCollectionId = -1;

		// Counts pet collections as runs of equal PetCollectionId in the entry list, e.g. ids
		// 1,1,2,2,2,3 give 3; this relies on the entries being grouped by collection.
		int nCount = 0;
		for(int i=0; i<Config.instance.PetCollectionEntryList.Count; i++)
		{
			if(i == 0 || Config.instance.PetCollectionEntryList[i].PetCollectionId != Config.instance.PetCollectionEntryList[i-1].PetCollectionId)
				nCount++;
		}

		// Refreshes every row's owned/required item count, since activating may have used up
		// required items.
		for(int i=0; i<nCount; i++) 
		{
		// Row i is paired with PetCollectionList[i] by position, so that list must follow the same
		// order as the rows.
		List<InventorySlot> curInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == Config.instance.PetCollectionList[i].RequiredItemId); //aos,ios:: 캐스팅 필요
			int itemCount = 0;
			if(curInvenList != null)
			{
				for(int j=0;j<curInvenList.Count;j++)
				{
					itemCount += curInvenList[j].Count;
				}
			}
			
			// Shown as owned against required, using the same format key as the other count texts.
			m_trnfContent.Find("Collection"+i+"/Count").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], itemCount, Config.instance.PetCollectionList[i].RequiredItemCount);
			}
	}

	/// <summary>
	/// Switches the character to a new costume collection after a shuffle and rebuilds the costume
	/// tab for it. The tab (display 0) must already exist, since m_trnfCollectionContent and
	/// m_trnfCollectionAttr are read here.
	/// </summary>
	public void ShuffleCostumeCollection(int nCollectionId)
	{

		// A new collection starts unactivated: the flag is reset, the activate button comes back,
		// and the character's activated state is cleared.
		bCostumeCollectionFinish = true;

		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActive").gameObject.SetActive(true);
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActived").gameObject.SetActive(false);
		Config.instance.SelectedPlayCharacter.CostumeCollectionActivated = false;

		// Restores the title, image and activate button in case the tab was showing the
		// no-collection notice.
		AcquireCostumeCollectionList();

		// Clears the texts before the old option rows are destroyed, since Destroy only takes
		// effect at the end of the frame and the old rows would otherwise still show their values
		// until then.
		Text[] m_txtAttrText = m_trnfCollectionAttr.GetComponentsInChildren<Text>();
		List<CostumeCollectionBuff> curCostumeCollectionBuffList = Config.instance.CostumeCollectionBuffList.FindAll(a => a.CostumeCollectionId == nCollectionId);

		for (int i = 0; i < m_txtAttrText.Length; i++) 
		{
			m_txtAttrText [i].text = string.Empty;
		}
		
		for (int i = 0; i < m_trnfCollectionAttr.childCount; i++) 
		{
			Destroy (m_trnfCollectionAttr.GetChild (i).gameObject);
		}
		
		for (int i = 0; i < curCostumeCollectionBuffList.Count; i++) 
		{
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "CostumeOption"));		
			RectTransform rect = obj.GetComponent<RectTransform>();
			rect.name = "Option" + i;
			rect.SetParent(m_trnfCollectionAttr);
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);

			rect.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(curCostumeCollectionBuffList[i].AttrId);
			rect.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(curCostumeCollectionBuffList[i].AttrId, curCostumeCollectionBuffList[i].Value);
		}

		// The new id is stored on the character first because the lookups below and later redraws
		// read it from there.
		Config.instance.SelectedPlayCharacter.CostumeCollectionId = nCollectionId;
		List<CostumeCollectionEntry> costumeCollectionEntry = Config.instance.CostumeCollectionEntryList.FindAll(a => a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
		CostumeCollection costumeCollection = Config.instance.CostumeCollectionList.Find(a => a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
		List<CostumeSeries> costumeSeriesList = new List<CostumeSeries> ();
		Costume costume = null;
		List<int> CostumeSeriesId = new List<int>();

		for(int i=0;i<m_trnfCollectionContent.childCount;i++)
		{
			Destroy(m_trnfCollectionContent.GetChild(i).gameObject);
		}

		// For each entry, only series costumes whose id modulo 1000 equals ParentHeroId belong to
		// this hero, e.g. 12003 % 1000 = 3 matches hero 3. An entry counts as complete when the
		// hero owns any costume of the same Type.
		for (int i=0; i<costumeCollectionEntry.Count; i++)
		{
			costumeSeriesList = Config.instance.CostumeSeriesList.FindAll(a=>a.CostumeSeriesId == costumeCollectionEntry[i].CostumeSeriesId);
			
			for(int j=0; j<costumeSeriesList.Count; j++)
			{
				if(costumeSeriesList[j].CostumeId % 1000 != Config.instance.SelectedPlayCharacter.ParentHeroId)
					continue;
				
				costume = Config.instance.CostumeList.Find(a=>a.CostumeId == costumeSeriesList[j].CostumeId);
				
				for(int k = 0; k<Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; k++)
				{
					if(costume.Type == Config.instance.SelectedPlayCharacter.HeroCostumeList[k].Costume.Type)
					{
						CostumeSeriesId.Add(costumeSeriesList[0].CostumeSeriesId);
						// The entries are references into Config's list (setting a field through
						// the indexer only compiles for a class), so the flag stays on the Config
						// entry, and the activate button's TrueForAll reads it there.
						costumeCollectionEntry[i].isComplete = true;
					}
				}
			}
			
			if(!costumeCollectionEntry[i].isComplete)
			{
				bCostumeCollectionFinish = false;
			}
			
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "CostumeCard"));		
			RectTransform rect = obj.GetComponent<RectTransform> ();
			rect.name = "CollectionCard" + i;
			rect.SetParent(m_trnfCollectionContent);		
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			// The sprite name pads the series id to three digits, e.g. series 7 loads
			// img_costumcollect_007.
			rect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("img_costumcollect_" + costumeCollectionEntry[i].CostumeSeriesId.ToString("000")));
			// Incomplete entries are covered by their dim overlay.
			if(costumeCollectionEntry[i].isComplete)
			{
				rect.Find("dim").gameObject.SetActive(false);
			}
			else
			{
				rect.Find("dim").gameObject.SetActive(true);
			}
			
			// The label uses whatever costume the series loop last matched; it stays null until
			// some entry has matched.
			if(costume != null)
				rect.Find("Text").GetComponent<Text>().text = Config.instance.Dic[costume.NameKey];
		}
		
		m_trnfDisplay[0].Find("ImageCenterBackground/ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic [costumeCollection.NameKey];

		List<InventorySlot>	curCollectionInvenList = null;
		List<InventorySlot> collectionShuffleItemInvenList = null;
		// With no collection assigned (id 0) the activation item count stays 0 and its text is not
		// written.
		if(Config.instance.SelectedPlayCharacter.CostumeCollectionId != 0)
		{
			curCollectionInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == costumeCollection.ActivateItemId); //aos,ios:: 캐스팅 필요
		}
		collectionShuffleItemInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.ShuffleItemId); //aos,ios:: 캐스팅 필요
		int activeItemCount = 0;
		int shuffleItemCount = 0;

		// FindAll returns an empty list rather than null when nothing matches; counts are summed
		// across every stack of the item.
		if(curCollectionInvenList != null)
		{
			for(int i=0;i<curCollectionInvenList.Count;i++)
			{
				activeItemCount += curCollectionInvenList[i].Count;
			}
		}

		if(collectionShuffleItemInvenList != null)
		{
			for(int i=0;i<collectionShuffleItemInvenList.Count;i++)
			{
				shuffleItemCount += collectionShuffleItemInvenList[i].Count;
			}
		}
		
		m_trnfDisplay[0].Find("Button/NumberText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], shuffleItemCount, Config.instance.GameConfig.ShuffleItemCount);
		if (costumeCollection != null) 
		{
			m_trnfDisplay[0].Find ("ImageCenterBackground/Image/TextNum").GetComponent<Text> ().text = string.Format (Config.instance.Dic["A41_TXT_005"], activeItemCount, costumeCollection.ActivateItemCount);
		}
	}
	
	/// <summary>
	/// Handles every left tab toggle; the tab index is the last character of the toggle name, so
	/// Toggle3 gives 3, which means names must end in a single digit.
	/// </summary>
	public void OnValueChangedLeftMenu(Toggle toggle)
	{
		int nSelIdx = 0;
		nSelIdx = Int32.Parse(toggle.name.Substring(toggle.name.Length - 1));
		
		if(toggle.isOn == true)
		{
			Debug.Log("nSelIdx ::: " + nSelIdx);
			// Tab 4 opens the separate costume popup and closes this one instead of showing a
			// display.
			if(nSelIdx == 4)
			{
				m_gameUI.OpenCostumePopup();
				m_gameUI.OnCloseCollectionPopup();
			}
			else if(m_trnfDisplay[nSelIdx] != null)
			{
				m_trnfDisplay[nSelIdx].gameObject.SetActive(true);
			}
			else
			{
				ChangeDisplay(nSelIdx);
			}
			ChangeToggleLabel(toggle);
			// Tab 3 also turns on the model camera so the character preview becomes visible.
			if(nSelIdx == 3)
			{
				m_trnfMdl.GetChild(0).gameObject.SetActive(true);
			}
		}
		else
		{
			if(nSelIdx == 3)
			{
				m_trnfMdl.GetChild(0).gameObject.SetActive(false);
			}
			// Tab 4 has no display slot, so it returns before m_trnfDisplay[4] would be
			// dereferenced.
			if(nSelIdx == 4)
			{
				ChangeToggleLabel(toggle);
				return;
			}
			m_trnfDisplay[nSelIdx].gameObject.SetActive(false);
			ChangeToggleLabel(toggle);
		}
	}
	
	/// <summary>
	/// Selected tabs use size 33 and the darker color, unselected tabs size 30 and the lighter one;
	/// resizeTextMaxSize follows fontSize so best-fit text can reach the new size.
	/// </summary>
	private void ChangeToggleLabel(Toggle toggle)
	{
		Text label = toggle.transform.Find("Label").GetComponent<Text>();
		if (toggle.isOn == true) 
		{
			label.fontSize = 33;
			label.resizeTextMaxSize = 33;
			label.color = new Color32(109,60,30,255);
		}
		else
		{
			label.fontSize = 30;
			label.resizeTextMaxSize = 30;
			label.color = new Color32(219, 167, 113, 255);
		}
	}
	
	/// <summary>
	/// Builds tab nIndex from the bundle prefab Display + nIndex, e.g. Display2, and parents it
	/// under the popup background.
	/// </summary>
	private void ChangeDisplay(int nIndex)
	{
		GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "Display" + nIndex));
		// Stored before InitStringDisplay and SetDisplay run, because both read the tab through
		// m_trnfDisplay.
		m_trnfDisplay[nIndex] = obj.transform;
		RectTransform rect = obj.GetComponent<RectTransform>();
		// The name matters: InitPetCollectionDisplay finds its rows through the path Display1/...
		// from m_trnfBg.
		rect.name = "Display" + nIndex;
		rect.SetParent(m_trnfBg);
		rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rect.sizeDelta = new Vector2 (100f, 100f);
		rect.localScale = new Vector3 (1f, 1f, 1f);
		rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
		
		InitStringDisplay(nIndex);
		SetDisplay(nIndex);
		// First sibling is drawn first in Unity UI, so the display sits behind the background's
		// other children such as the toggles.
		obj.transform.SetAsFirstSibling();
	}
	
	/// <summary>
	/// Runs the one-time setup for a freshly built display; indexes outside 0 to 3 do nothing.
	/// </summary>
	private void SetDisplay(int nIdx)
	{
		switch(nIdx)
		{
			case 0:
				InitCostumeCollectionDisplay();
				break;
			case 1:
				InitPetCollectionDisplay();
				break;
			case 2:
				InitCollectionListDisplay();
				break;
			case 3:
				InitCostumeListDisplay();
				break;
		}
	}
	
	/// <summary>
	/// Fills the static labels of a newly built display; only display 0 uses the item counts
	/// computed at the start.
	/// </summary>
	private void InitStringDisplay(int nIdx)
	{
		List<InventorySlot>	curCollectionInvenList = null;
		List<InventorySlot> collectionShuffleItemInvenList = null;

		CostumeCollection currentCostumeCollection = null;
		// Id 0 means no costume collection is assigned, so no activation item is counted.
		if(Config.instance.SelectedPlayCharacter.CostumeCollectionId != 0)
		{
			currentCostumeCollection = Config.instance.CostumeCollectionList.Find(a => a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
			curCollectionInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == currentCostumeCollection.ActivateItemId); //aos,ios:: 캐스팅 필요
		}
		collectionShuffleItemInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.ShuffleItemId); //aos,ios:: 캐스팅 필요
		int activeItemCount = 0;
		int shuffleItemCount = 0;
		
		if(curCollectionInvenList != null)
		{
			for(int i=0;i<curCollectionInvenList.Count;i++)
			{
				activeItemCount += curCollectionInvenList[i].Count;
			}
		}
		if(collectionShuffleItemInvenList != null)
		{
			for(int i=0;i<collectionShuffleItemInvenList.Count;i++)
			{
				shuffleItemCount += collectionShuffleItemInvenList[i].Count;
			}
		}

		// Display 0 gets the activation count, button labels and shuffle item count; displays 1
		// and 2 only get titles; display 3 gets its option header.
		switch (nIdx)
		{
			case 0:
				m_trnfDisplay[0].Find("ImageCenterBackground/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_004"];
				if (currentCostumeCollection != null) 
				{
					m_trnfDisplay [0].Find ("ImageCenterBackground/Image/TextNum").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], activeItemCount, currentCostumeCollection.ActivateItemCount);
				}
				m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActive/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_006"];
				m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActived/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_007"];
				m_trnfDisplay[0].Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_008"];
				m_trnfDisplay[0].Find("ButtonGetWay/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_019"];
				m_trnfDisplay[0].Find("ImageInfo/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_009"];
				m_trnfDisplay[0].Find("Button/NumberText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], shuffleItemCount, Config.instance.GameConfig.ShuffleItemCount);
				break;
			case 1:
				m_trnfDisplay[1].Find("ImageInfo/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_009"];
				m_trnfDisplay[1].Find("ButtonGetWay/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_020"];
				break;
			case 2:
				m_trnfDisplay[2].Find("ImageInfo/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_009"];
				break;
			case 3:
				m_trnfDisplay[3].Find("ImageBackground/ImageCostumeOption/ImageTit/Text").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_001"];
				break;
		}
	}
	
	#region CostumeCollection
	/// <summary>
	/// Layout for a character with no costume collection: collection parts hidden and a localized
	/// notice shown.
	/// </summary>
	private void NoneCostumeCollectionList()
	{
		m_trnfDisplay[0].Find("ImageCenterBackground/ImageTitle").gameObject.SetActive(false);
		m_trnfDisplay[0].Find("ImageCenterBackground/Image").gameObject.SetActive(false);
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActived").gameObject.SetActive(false);
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActive").gameObject.SetActive(false);
		m_trnfDisplay[0].Find("ImageCenterBackground/Notice").gameObject.SetActive(true);
		m_trnfDisplay[0].Find("ImageCenterBackground/Notice").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_017"];
	}
	
	/// <summary>
	/// Inverse of NoneCostumeCollectionList: collection parts visible, activate button shown,
	/// activated marker and notice hidden.
	/// </summary>
	private void AcquireCostumeCollectionList()
	{
		m_trnfDisplay[0].Find("ImageCenterBackground/ImageTitle").gameObject.SetActive(true);
		m_trnfDisplay[0].Find("ImageCenterBackground/Image").gameObject.SetActive(true);
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActived").gameObject.SetActive(false);
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActive").gameObject.SetActive(true);
		m_trnfDisplay[0].Find("ImageCenterBackground/Notice").gameObject.SetActive(false);
	}

	/// <summary>
	/// One-time setup for the costume tab, called from ChangeDisplay on a fresh instance, so
	/// listeners are added without clearing first except on the help button.
	/// </summary>
	private void InitCostumeCollectionDisplay()
	{
		m_trnfDisplay[0].Find("Button").GetComponent<Button>().onClick.AddListener(delegate {
			SendCostumeCollectionShuffleEvent();
		});

		m_trnfDisplay[0].Find("ButtonGetWay").GetComponent<Button>().onClick.AddListener(delegate {
			OpenGachaPopup();
		});
		
		// The collection id is read at click time rather than captured, so a shuffle that changes
		// the character's collection is picked up.
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActive").GetComponent<Button>().onClick.AddListener(delegate {
			int nCollectionId = Config.instance.SelectedPlayCharacter.CostumeCollectionId;
			SendCostumeCollectionApplyEvent(nCollectionId, Config.instance.CostumeCollectionEntryList.FindAll(a=>a.CostumeCollectionId == nCollectionId).TrueForAll(a=>a.isComplete));
		});

		Button helpButton = m_trnfDisplay[0].Find("ImageCenterBackground/ButtonHelp").GetComponent<Button>();
		helpButton.onClick.RemoveAllListeners();
		helpButton.onClick.AddListener(OpenCollectionHelpPopup);

		m_trnfCollectionContent = m_trnfDisplay[0].Find("ImageCenterBackground/ScrollView/ViewPort/Content");
		m_trnfCollectionAttr = m_trnfDisplay[0].Find("ImageInfo/Scroll View/Viewport/Content");
		
		// CostumeCollectionId 0 means nothing assigned; otherwise the cards and buffs are drawn
		// like in ShuffleCostumeCollection.
		if(Config.instance.SelectedPlayCharacter.CostumeCollectionId == 0)
		{
			NoneCostumeCollectionList();
		}
		else
		{
			List<CostumeCollectionEntry> costumeCollectionEntry = Config.instance.CostumeCollectionEntryList.FindAll(a=>a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
			List<CostumeCollectionBuff> costumeCollectionBuffList = Config.instance.CostumeCollectionBuffList.FindAll(a=>a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
			List<CostumeSeries> costumeSeries = new List<CostumeSeries>();
			CostumeCollection currentCostumeCollection = Config.instance.CostumeCollectionList.Find(a=>a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
			Costume costume = null;
			
			// Same completeness rule as ShuffleCostumeCollection: a series costume for this hero
			// (CostumeId % 1000 == ParentHeroId) whose Type matches an owned costume marks the
			// entry complete.
			for (int i=0; i<costumeCollectionEntry.Count; i++)
			{
				costumeSeries = Config.instance.CostumeSeriesList.FindAll(a=>a.CostumeSeriesId == costumeCollectionEntry[i].CostumeSeriesId);

				for(int j=0; j<costumeSeries.Count; j++)
				{
					if(costumeSeries[j].CostumeId % 1000 != Config.instance.SelectedPlayCharacter.ParentHeroId)
						continue;
					
					costume = Config.instance.CostumeList.Find(a=>a.CostumeId == costumeSeries[j].CostumeId);
					
					for(int k = 0; k<Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; k++)
					{
						if(costume.Type == Config.instance.SelectedPlayCharacter.HeroCostumeList[k].Costume.Type)
						{
							CostumeSeriesId.Add(costumeSeries[0].CostumeSeriesId);
							costumeCollectionEntry[i].isComplete = true;
						}
					}
				}

				if(!costumeCollectionEntry[i].isComplete)
				{
					bCostumeCollectionFinish = false;
				}
			
				GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "CostumeCard"));		
				RectTransform rect = obj.GetComponent<RectTransform> ();
				rect.name = "CollectionCard" + i;
				rect.SetParent(m_trnfDisplay[0].Find("ImageCenterBackground/ScrollView/ViewPort/Content"));		
				rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rect.sizeDelta = new Vector2 (100f, 100f);
				rect.localScale = new Vector3 (1f, 1f, 1f);
				rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
				
				rect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("img_costumcollect_" + costumeCollectionEntry[i].CostumeSeriesId.ToString("000")));
				if(costumeCollectionEntry[i].isComplete)
				{
					rect.Find("dim").gameObject.SetActive(false);
				}
				else
				{
					rect.Find("dim").gameObject.SetActive(true);
				}
				
				if(costume != null)
					rect.Find("Text").GetComponent<Text>().text = Config.instance.Dic[costume.NameKey];
			}
			
			m_trnfDisplay[0].Find("ImageCenterBackground/ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic [currentCostumeCollection.NameKey];
			// An already-activated collection shows the activated marker instead of the activate
			// button.
			if (Config.instance.SelectedPlayCharacter.CostumeCollectionActivated) 
			{
				m_trnfDisplay [0].Find ("ImageCenterBackground/ButtonActive").gameObject.SetActive (false);
				m_trnfDisplay [0].Find ("ImageCenterBackground/ButtonActived").gameObject.SetActive (true);
			}
			
			Transform m_trnfActiveAttr = m_trnfDisplay[0].Find("ImageInfo/Scroll View/Viewport/Content");
			// The attribute rows list the collection's own buff values, one CostumeOption per
			// buff.
			for(int i = 0; i < costumeCollectionBuffList.Count; i++)
			{
				GameObject objectOption = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "CostumeOption"));
				RectTransform rectOption = objectOption.GetComponent<RectTransform>();
				rectOption.name = "Option" + i;
				rectOption.SetParent(m_trnfActiveAttr);
				rectOption.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rectOption.sizeDelta = new Vector2 (100f, 100f);
				rectOption.localScale = new Vector3 (1f, 1f, 1f);
				rectOption.localEulerAngles = new Vector3 (0f, 0f, 0f);
				
				rectOption.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(costumeCollectionBuffList[i].AttrId);
				rectOption.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(costumeCollectionBuffList[i].AttrId, costumeCollectionBuffList[i].Value);
			}	
		}
	}
	
	/// <summary>
	/// Marks the current costume collection as activated and swaps the buttons, then recounts
	/// activation items so the text reflects the inventory at this point.
	/// </summary>
	public void ApplyCostumeCollection()
	{
		Config.instance.SelectedPlayCharacter.CostumeCollectionActivated = true;
		
		ToastingEvent(Config.instance.Dic["A41_TXT_015"], 1, ToastPosition.Center);
		
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActive").gameObject.SetActive(false);
		m_trnfDisplay[0].Find("ImageCenterBackground/ButtonActived").gameObject.SetActive(true);
		// A collection must be assigned here; with id 0 the Find returns null and the item lookup
		// below throws.
		CostumeCollection costumeCollection = Config.instance.CostumeCollectionList.Find(a => a.CostumeCollectionId == Config.instance.SelectedPlayCharacter.CostumeCollectionId);
		List<InventorySlot> curCollectionInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == costumeCollection.ActivateItemId); //aos,ios:: 캐스팅 필요
		int itemCount = 0;
		if(curCollectionInvenList != null)
		{
		for(int i=0;i<curCollectionInvenList.Count;i++)
		{
		itemCount += curCollectionInvenList[i].Count;
		}
		}

		m_trnfDisplay[0].Find("ImageCenterBackground/Image/TextNum").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], itemCount, costumeCollection.ActivateItemCount);
		
	}
	#endregion

	#region PetCollection
	/// <summary>
	/// One-time setup for the pet tab: a row per collection, a pet icon per entry, the summed buff
	/// list and dimmed buttons for collections already active.
	/// </summary>
	private void InitPetCollectionDisplay()
	{

		int nCount = 0;
		m_trnfContent = m_trnfDisplay[1].Find("ImageCenterBackground/Scroll View/Viewport/Content");

		m_trnfDisplay[1].Find("ButtonGetWay").GetComponent<Button>().onClick.AddListener(delegate {
			OpenGachaPopup();
		});

		// Collections are counted as runs of equal PetCollectionId, so entries must be grouped by
		// collection id.
		for(int i=0; i<Config.instance.PetCollectionEntryList.Count; i++)
		{
			if(i == 0 || Config.instance.PetCollectionEntryList[i].PetCollectionId != Config.instance.PetCollectionEntryList[i-1].PetCollectionId)
				nCount++;
		}
		
		for(int i=0; i<nCount; i++) 
		{
			// Copied so the button's lambda keeps this row's index rather than the loop's final
			// value.
			int nId = i;
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "Collection"));
			RectTransform rect = obj.GetComponent<RectTransform> ();
			rect.name = "Collection" + i;
			rect.SetParent(m_trnfContent);
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			m_trnfContent.Find(("Collection" + i + "/Image/Text")).GetComponent<Text>().text = Config.instance.Dic["A41_TXT_010"];
			m_trnfContent.Find(("Collection" + i + "/Button/Text")).GetComponent<Text>().text = Config.instance.Dic["A41_TXT_006"];
			m_trnfContent.Find(("Collection" + i + "/Text")).GetComponent<Text>().text = Config.instance.Dic["A41_TXT_004"];
		List<InventorySlot> curInvenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll( match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == Config.instance.PetCollectionList[i].RequiredItemId);
			int itemCount = 0;
			if(curInvenList != null)
			{
				for(int j=0;j<curInvenList.Count;j++)
				{
					itemCount += curInvenList[j].Count;
				}
			}
			m_trnfContent.Find(("Collection" + i + "/Count")).GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], itemCount, Config.instance.PetCollectionList[i].RequiredItemCount);
			
			// Buffs are matched by id i + 1, so row i assumes collection ids run 1, 2, 3 in row
			// order; each buff becomes one formatted segment separated by three spaces.
			List<PetCollectionBuff> petCollectionBuff = Config.instance.PetCollectionBuffList.FindAll(p=>p.PetCollectionId == (i+1));
			string sBuffText = string.Empty;
			for(int j=0; j<petCollectionBuff.Count; j++)
			{
				sBuffText += string.Format(Config.instance.Dic["A41_TXT_011"], Config.instance.GetAttrName(petCollectionBuff[j].AttrId), Config.instance.FormatAttributeValue(petCollectionBuff[j].AttrId, petCollectionBuff[j].Value)) + "   ";
			}
			m_trnfContent.Find(("Collection" + i + "/Image/BuffText")).GetComponent<Text>().text = sBuffText;
			((RectTransform)rect.Find("Button")).GetComponent<Button> ().onClick.AddListener(delegate {
			// Sends the 1-based collection id, e.g. row Collection0 sends 1.
			SendPetCollectionActivateEvent(nId+1);
			   });
		}
		
		// Each entry's icon goes into the row of its collection, found by id - 1 under
		// Display1/..., which works because ChangeDisplay named the display and parented it under
		// m_trnfBg.
		for(int i=0;i<Config.instance.PetCollectionEntryList.Count;i++)
		{
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "Image"));
			int idx = Config.instance.PetCollectionEntryList[i].PetCollectionId- 1;
			StringBuilder sPath = new StringBuilder("Display1/ImageCenterBackground/Scroll View/Viewport/Content/Collection");
			sPath.Append(idx);
			sPath.Append("/Panel/PetList");
			RectTransform rect = obj.GetComponent<RectTransform>();
			rect.SetParent(this.m_trnfBg.Find (sPath.ToString ()));
			
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rect.Find("ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", ("img_pet_" + Config.instance.PetCollectionEntryList[i].PetId));
			
			rect.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], Config.instance.PetCollectionEntryList[i].RequiredPetLevel);
			
			// The dim overlay is removed when the pet is owned at or above the required level,
			// whether it sits in the pet inventory or is equipped.
			for(int j=0;j<Config.instance.SelectedPlayCharacter.PetInventorySlotList.Count;j++)
			{
				if(Config.instance.PetCollectionEntryList[i].PetId == Config.instance.SelectedPlayCharacter.PetInventorySlotList[j].HeroPet.PetId 
				   && Config.instance.PetCollectionEntryList[i].RequiredPetLevel <= Config.instance.SelectedPlayCharacter.PetInventorySlotList[j].HeroPet.Level)
				{
					rect.Find("dim").gameObject.SetActive(false);
					break;
				}
			}
			
			for(int j=0;j<Config.instance.SelectedPlayCharacter.EquippedPetList.Count;j++)
			{
				if(Config.instance.PetCollectionEntryList[i].PetId == Config.instance.SelectedPlayCharacter.EquippedPetList[j].HeroPet.PetId 
				   && Config.instance.PetCollectionEntryList[i].RequiredPetLevel <= Config.instance.SelectedPlayCharacter.EquippedPetList[j].HeroPet.Level)
				{
					rect.Find("dim").gameObject.SetActive(false);
					break;
				}
			}
			
			PetCollection petCollection = Config.instance.PetCollectionList.Find(a=>a.PetCollectionId == Config.instance.PetCollectionEntryList[i].PetCollectionId);
			// An already-active collection shows all its pets undimmed regardless of what is owned
			// now.
			if(petCollection.IsActivate)
			{
				rect.Find("dim").gameObject.SetActive(false);
			}
		}
		
		Transform m_trnfActiveAttr = m_trnfDisplay[1].Find("ImageInfo/Scroll View/Viewport/Content");
		List<PetCollection> petCollections = Config.instance.PetCollectionList.FindAll(a=>a.IsActivate == true);
		
		// AttrIdList and PetBuffList were filled in Awake (or updated by ActivatePetCollection),
		// so this shows totals across all active collections.
		for(int i = 0; i < AttrIdList.Count; i++)
		{
			GameObject objectOption = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "Option"));
			RectTransform rectOption = objectOption.GetComponent<RectTransform>();
			rectOption.name = "Option" + i;
			rectOption.SetParent(m_trnfActiveAttr);
			rectOption.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rectOption.sizeDelta = new Vector2 (100f, 100f);
			rectOption.localScale = new Vector3 (1f, 1f, 1f);
			rectOption.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rectOption.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(AttrIdList[i]);
			rectOption.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrIdList[i], PetBuffList[AttrIdList[i]]);
		}
		
		// Active collections get their button dimmed, disabled and relabelled, the same as
		// ActivatePetCollection does for one row.
		for(int i=0;i<petCollections.Count;i++)
		{
			m_trnfContent.Find(("Collection" + (petCollections[i].PetCollectionId-1).ToString() + "/Button/dim")).gameObject.SetActive(true);
			m_trnfContent.Find(("Collection" + (petCollections[i].PetCollectionId-1).ToString() + "/Button")).GetComponent<Button>().interactable = false;
			m_trnfContent.Find(("Collection" + (petCollections[i].PetCollectionId-1).ToString() + "/Button/Text")).GetComponent<Text>().text = Config.instance.Dic["A41_TXT_007"];
		}
		
		m_trnfDisplay[1].Find("ImageInfo/NumText").GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_018"], ActivePetCollectionCount, TotalPetCollectionCount);
	}
	#endregion
	
	#region PageList
	/// <summary>
	/// One-time setup for the paged list tab: wires paging and help, caches the list's transforms,
	/// then draws page CurrentCollectionListIdx.
	/// </summary>
	private void InitCollectionListDisplay()
	{
		m_trnfDisplay[2].Find("PrevButton").GetComponent<Button>().onClick.AddListener(delegate {
			PrevCollectionListDisplay();
		});
		
		m_trnfDisplay[2].Find("NextButton").GetComponent<Button>().onClick.AddListener(delegate {
			NextCollectionListDisplay();
		});

		Button helpButton = m_trnfDisplay[2].Find("ImageCenterBackground/ButtonHelp").GetComponent<Button>();
		helpButton.onClick.RemoveAllListeners();
		helpButton.onClick.AddListener(OpenCollectionHelpPopup2);
		
		m_trnfCollectionListContent = m_trnfDisplay[2].Find("ImageCenterBackground/ScrollView/ViewPort/Content");
		m_trnfCollectionListAttr = m_trnfDisplay[2].Find("ImageInfo/Scroll View/Viewport/Content");
		m_trnfRankImage = m_trnfDisplay[2].Find("ImageInfo/RankImage");
		m_trnfSortNoText = m_trnfDisplay[2].Find("Text");
		m_trnfCollectionTitleText = m_trnfDisplay[2].Find("ImageCenterBackground/ImageTitle/Text");
		
		m_txtAttrText = m_trnfCollectionListAttr.GetComponentsInChildren<Text>();
		
		// Page text shows current against total, e.g. 2 and 5.
		m_trnfSortNoText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], CurrentCollectionListIdx, MaxCollectionListCount);
		for (int i = 0; i < m_txtAttrText.Length; i++) 
		{
			m_txtAttrText [i].text = string.Empty;
		}
		
		for (int i = 0; i < m_trnfCollectionListAttr.childCount; i++) 
		{
			Destroy (m_trnfCollectionListAttr.GetChild (i).gameObject);
		}
		
		for (int i = 0; i < m_trnfCollectionListContent.childCount; i++) 
		{
			Destroy (m_trnfCollectionListContent.GetChild (i).gameObject);
		}
		
		// Finds the collection whose SortNo equals the current page, then its entries; a page with
		// no matching SortNo makes the Find return null and this line throws.
		costumeCollectionEntryList = Config.instance.CostumeCollectionEntryList.FindAll(a=>a.CostumeCollectionId == Config.instance.CostumeCollectionList.Find(b=>b.SortNo == CurrentCollectionListIdx).CostumeCollectionId);
		
		// The rank icon follows the entry count, e.g. 3 entries load ico_costumrank_02.
		m_trnfRankImage.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("ico_costumrank_0" + (costumeCollectionEntryList.Count-1).ToString()));
		
		// The completeness check is the same as on the costume tab; here it runs for whichever
		// collection the page shows, not the character's own.
		for (int i=0; i<costumeCollectionEntryList.Count; i++)
		{
			costumeCollection = Config.instance.CostumeCollectionList.Find(a=>a.CostumeCollectionId == costumeCollectionEntryList[i].CostumeCollectionId);
			
			costumeCollectionBuffList = Config.instance.CostumeCollectionBuffList.FindAll(a=>a.CostumeCollectionId == costumeCollectionEntryList[i].CostumeCollectionId);
			
			costumeSeriesList = Config.instance.CostumeSeriesList.FindAll(a=>a.CostumeSeriesId == costumeCollectionEntryList[i].CostumeSeriesId);
			
			for(int j=0; j<costumeSeriesList.Count; j++)
			{
				if(costumeSeriesList[j].CostumeId % 1000 != Config.instance.SelectedPlayCharacter.ParentHeroId)
					continue;
				
				costume = Config.instance.CostumeList.Find(a=>a.CostumeId == costumeSeriesList[j].CostumeId);
				
				for(int k = 0; k<Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; k++)
				{
					if(costume.Type == Config.instance.SelectedPlayCharacter.HeroCostumeList[k].Costume.Type)
					{
						CostumeSeriesId.Add(costumeSeriesList[0].CostumeSeriesId);
						costumeCollectionEntryList[i].isComplete = true;
					}
				}
			}

			if(!costumeCollectionEntryList[i].isComplete)
			{
				bCostumeCollectionFinish = false;
			}
			
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "CostumeCard"));		
			RectTransform rect = obj.GetComponent<RectTransform>();
			rect.name = "CollectionCard" + i;
			rect.SetParent(m_trnfCollectionListContent);		
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("img_costumcollect_" + costumeCollectionEntryList[i].CostumeSeriesId.ToString("000")));
			if(costumeCollectionEntryList[i].isComplete)
			{
				rect.Find("dim").gameObject.SetActive(false);
			}
			else
			{
				rect.Find("dim").gameObject.SetActive(true);
			}
			
			if(costume != null)
				rect.Find("Text").GetComponent<Text>().text = Config.instance.Dic[costume.NameKey];
		}
		
		// costumeCollection and costumeCollectionBuffList were set inside the loop, so a page with
		// no entries leaves them at earlier values.
		m_trnfCollectionTitleText.GetComponent<Text> ().text = Config.instance.Dic [costumeCollection.NameKey];
		
		for(int i = 0; i < costumeCollectionBuffList.Count; i++)
		{
			GameObject objectOption = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "CostumeOption"));
			RectTransform rectOption = objectOption.GetComponent<RectTransform>();
			rectOption.name = "Option" + i;
			rectOption.SetParent(m_trnfCollectionListAttr);
			rectOption.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rectOption.sizeDelta = new Vector2 (100f, 100f);
			rectOption.localScale = new Vector3 (1f, 1f, 1f);
			rectOption.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rectOption.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(costumeCollectionBuffList[i].AttrId);
			rectOption.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(costumeCollectionBuffList[i].AttrId, costumeCollectionBuffList[i].Value);
		}
	}
	
	/// <summary>
	/// Steps to the previous page, wrapping from 1 to the last, e.g. with 5 pages page 1 goes to 5,
	/// then redraws the page the same way InitCollectionListDisplay does.
	/// </summary>
	private void PrevCollectionListDisplay()
	{
		if(CurrentCollectionListIdx <= 1)
		{
			CurrentCollectionListIdx = MaxCollectionListCount;
		}
		else
		{
			CurrentCollectionListIdx--;
		}
		
		m_trnfSortNoText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], CurrentCollectionListIdx, MaxCollectionListCount);
		
		// Fetched again because the attribute rows were replaced by the last redraw.
		m_txtAttrText = m_trnfCollectionListAttr.GetComponentsInChildren<Text>();
		for (int i = 0; i < m_txtAttrText.Length; i++) 
		{
			m_txtAttrText [i].text = string.Empty;
		}
		for (int i = 0; i < m_trnfCollectionListAttr.childCount; i++) 
		{
			Destroy (m_trnfCollectionListAttr.GetChild (i).gameObject);
		}
		for (int i = 0; i < m_trnfCollectionListContent.childCount; i++) 
		{
			Destroy (m_trnfCollectionListContent.GetChild (i).gameObject);
		}
		
		costumeCollectionEntryList = Config.instance.CostumeCollectionEntryList.FindAll(a=>a.CostumeCollectionId == Config.instance.CostumeCollectionList.Find(b=>b.SortNo == CurrentCollectionListIdx).CostumeCollectionId);
		
		m_trnfRankImage.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("ico_costumrank_0" + (costumeCollectionEntryList.Count-1).ToString()));
		
		for (int i=0; i<costumeCollectionEntryList.Count; i++)
		{
			costumeCollection = Config.instance.CostumeCollectionList.Find(a=>a.CostumeCollectionId == costumeCollectionEntryList[i].CostumeCollectionId);
			
			costumeCollectionBuffList = Config.instance.CostumeCollectionBuffList.FindAll(a=>a.CostumeCollectionId == costumeCollectionEntryList[i].CostumeCollectionId);
			
			costumeSeriesList = Config.instance.CostumeSeriesList.FindAll(a=>a.CostumeSeriesId == costumeCollectionEntryList[i].CostumeSeriesId);
			
			for(int j=0; j<costumeSeriesList.Count; j++)
			{
				if(costumeSeriesList[j].CostumeId % 1000 != Config.instance.SelectedPlayCharacter.ParentHeroId)
					continue;
				
				costume = Config.instance.CostumeList.Find(a=>a.CostumeId == costumeSeriesList[j].CostumeId);
				
				for(int k = 0; k<Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; k++)
				{
					if(costume.Type == Config.instance.SelectedPlayCharacter.HeroCostumeList[k].Costume.Type)
					{
						CostumeSeriesId.Add(costumeSeriesList[0].CostumeSeriesId);
						costumeCollectionEntryList[i].isComplete = true;
					}
				}
			}

			if(!costumeCollectionEntryList[i].isComplete)
			{
				bCostumeCollectionFinish = false;
			}
			
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "CostumeCard"));		
			RectTransform rect = obj.GetComponent<RectTransform>();
			rect.name = "CollectionCard" + i;
			rect.SetParent(m_trnfCollectionListContent);		
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("img_costumcollect_" + costumeCollectionEntryList[i].CostumeSeriesId.ToString("000")));
			if(costumeCollectionEntryList[i].isComplete)
			{
				rect.Find("dim").gameObject.SetActive(false);
			}
			else
			{
				rect.Find("dim").gameObject.SetActive(true);
			}
			
			if(costume != null)
				rect.Find("Text").GetComponent<Text>().text = Config.instance.Dic[costume.NameKey];
		}
		
		m_trnfCollectionTitleText.GetComponent<Text> ().text = Config.instance.Dic [costumeCollection.NameKey];
		for(int i = 0; i < costumeCollectionBuffList.Count; i++)
		{
			GameObject objectOption = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "CostumeOption"));
			RectTransform rectOption = objectOption.GetComponent<RectTransform>();
			rectOption.name = "Option" + i;
			rectOption.SetParent(m_trnfCollectionListAttr);
			rectOption.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rectOption.sizeDelta = new Vector2 (100f, 100f);
			rectOption.localScale = new Vector3 (1f, 1f, 1f);
			rectOption.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rectOption.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(costumeCollectionBuffList[i].AttrId);
			rectOption.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(costumeCollectionBuffList[i].AttrId, costumeCollectionBuffList[i].Value);
		}
	}
	
	/// <summary>
	/// Steps to the next page, wrapping from the last back to 1, e.g. with 5 pages page 5 goes to
	/// 1, then redraws like PrevCollectionListDisplay.
	/// </summary>
	private void NextCollectionListDisplay()
	{
		if(CurrentCollectionListIdx >= MaxCollectionListCount)
		{
			CurrentCollectionListIdx = 1;
		}
		else
		{
			CurrentCollectionListIdx++;
		}
		
		m_trnfSortNoText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A41_TXT_005"], CurrentCollectionListIdx, MaxCollectionListCount);
		
		m_txtAttrText = m_trnfCollectionListAttr.GetComponentsInChildren<Text>();
		for (int i = 0; i < m_txtAttrText.Length; i++) 
		{
			m_txtAttrText [i].text = string.Empty;
		}
		for (int i = 0; i < m_trnfCollectionListAttr.childCount; i++) 
		{
			Destroy (m_trnfCollectionListAttr.GetChild (i).gameObject);
		}
		for (int i = 0; i < m_trnfCollectionListContent.childCount; i++) 
		{
			Destroy (m_trnfCollectionListContent.GetChild (i).gameObject);
		}
		
		costumeCollectionEntryList = Config.instance.CostumeCollectionEntryList.FindAll(a=>a.CostumeCollectionId == Config.instance.CostumeCollectionList.Find(b=>b.SortNo == CurrentCollectionListIdx).CostumeCollectionId);
		
		m_trnfRankImage.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("ico_costumrank_0" + (costumeCollectionEntryList.Count-1).ToString()));
		
		for (int i=0; i<costumeCollectionEntryList.Count; i++)
		{
			costumeCollection = Config.instance.CostumeCollectionList.Find(a=>a.CostumeCollectionId == costumeCollectionEntryList[i].CostumeCollectionId);
			
			costumeCollectionBuffList = Config.instance.CostumeCollectionBuffList.FindAll(a=>a.CostumeCollectionId == costumeCollectionEntryList[i].CostumeCollectionId);
			
			costumeSeriesList = Config.instance.CostumeSeriesList.FindAll(a=>a.CostumeSeriesId == costumeCollectionEntryList[i].CostumeSeriesId);
			
			for(int j=0; j<costumeSeriesList.Count; j++)
			{
				if(costumeSeriesList[j].CostumeId % 1000 != Config.instance.SelectedPlayCharacter.ParentHeroId)
					continue;
				
				costume = Config.instance.CostumeList.Find(a=>a.CostumeId == costumeSeriesList[j].CostumeId);
				
				for(int k = 0; k<Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; k++)
				{
					if(costume.Type == Config.instance.SelectedPlayCharacter.HeroCostumeList[k].Costume.Type)
					{
						CostumeSeriesId.Add(costumeSeriesList[0].CostumeSeriesId);
						costumeCollectionEntryList[i].isComplete = true;
					}
				}
			}

			if(!costumeCollectionEntryList[i].isComplete)
			{
				bCostumeCollectionFinish = false;
			}
			
			GameObject obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "CostumeCard"));		
			RectTransform rect = obj.GetComponent<RectTransform>();
			rect.name = "CollectionCard" + i;
			rect.SetParent(m_trnfCollectionListContent);		
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			rect.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_collection", ("img_costumcollect_" + costumeCollectionEntryList[i].CostumeSeriesId.ToString("000")));
			if(costumeCollectionEntryList[i].isComplete)
			{
				rect.Find("dim").gameObject.SetActive(false);
			}
			else
			{
				rect.Find("dim").gameObject.SetActive(true);
			}
			if(costume != null)
				rect.Find("Text").GetComponent<Text>().text = Config.instance.Dic[costume.NameKey];
		}
		
		m_trnfCollectionTitleText.GetComponent<Text> ().text = Config.instance.Dic [costumeCollection.NameKey];
		for(int i = 0; i < costumeCollectionBuffList.Count; i++)
		{
			GameObject objectOption = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "CostumeOption"));
			RectTransform rectOption = objectOption.GetComponent<RectTransform>();
			rectOption.name = "Option" + i;
			rectOption.SetParent(m_trnfCollectionListAttr);
			rectOption.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rectOption.sizeDelta = new Vector2 (100f, 100f);
			rectOption.localScale = new Vector3 (1f, 1f, 1f);
			rectOption.localEulerAngles = new Vector3 (0f, 0f, 0f);
			rectOption.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(costumeCollectionBuffList[i].AttrId);
			rectOption.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(costumeCollectionBuffList[i].AttrId, costumeCollectionBuffList[i].Value);			
		}
	}
	#endregion
	
	#region CharacterEquipment
	/// <summary>
	/// Fills the preview tab with one toggle per costume belonging to the current hero, reusing
	/// existing children where possible and destroying the rest.
	/// </summary>
	private void InitCostumeListDisplay()
	{
		Transform trnfContent = m_trnfDisplay[3].Find("ImageBackground/ImageCostumeList/Scroll View/Viewport/Content");
		// This is the loaded asset's own transform, not an instance, so changes to it carry into
		// every toggle instantiated from it afterwards.
		Transform m_trnfToggleObject = Config.instance.LoadBundleAsset<GameObject>("gui_collection", "ToggleCostume").transform;
		m_trnfToggleObject.Find("Background/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_021"];
		int nChildCount = trnfContent.childCount;
		trnfContent.GetComponent<ToggleGroup>().allowSwitchOff = false;
		// Every existing child is renamed to a marker; any still carrying it after the loop was
		// not reused and is destroyed at the end.
		for(int i=0; i<nChildCount; i++)
		{
			trnfContent.GetChild(i).name = "ToggleCostume";
		}
		for( int i=0; i<Config.instance.CostumeList.Count; i++)
		{
			RectTransform rectImage = null;
			Toggle toggle = null;
			Costume item = null;
			// Only costumes whose id modulo 1000 equals ParentHeroId belong to this hero, e.g.
			// 12003 gives 3.
			if(Config.instance.CostumeList[i].CostumeId % 1000 == Config.instance.SelectedPlayCharacter.ParentHeroId)
			{
				item = Config.instance.CostumeList[i];
			}
			else
				continue;
			
			// The template's owned marker ends up on when an owned costume shares this Type and
			// off when one is checked before any match; with no owned costumes the inner loop
			// doesn't run and the marker keeps its last state.
			for(int j = 0; j<Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; j++)
			{
				if(item.Type == Config.instance.SelectedPlayCharacter.HeroCostumeList[j].Costume.Type)
				{
					m_trnfToggleObject.Find("Background/Image").gameObject.SetActive(true);
					break;
				}
				m_trnfToggleObject.Find("Background/Image").gameObject.SetActive(false);
			}

			// Reuse is decided by i, the position in the full CostumeList, including costumes
			// skipped for other heroes.
			if(i < nChildCount)
			{
				rectImage = trnfContent.GetChild(i).GetComponent<RectTransform>();
				// The costume id is encoded after a colon so OnValueChangedCostume can parse it
				// back, e.g. ToggleCostume:12003.
				rectImage.name = "ToggleCostume:" + item.CostumeId;
				toggle = rectImage.GetComponent<Toggle>();
				toggle.onValueChanged.RemoveAllListeners();
				// isOn is set to false after the listeners are removed, so no stale handler runs.
				toggle.isOn = false;
			}
			else
			{
				Transform trnfToggle = Instantiate(m_trnfToggleObject, trnfContent.position, Quaternion.identity);
				rectImage = trnfToggle.GetComponent<RectTransform>();
				rectImage.name = "ToggleCostume:" + item.CostumeId;
				rectImage.SetParent(trnfContent);
				rectImage.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rectImage.localScale = new Vector3(1f, 1f, 1f);
				rectImage.localEulerAngles = new Vector3(0f, 0f, 0f);
				
				toggle = rectImage.GetComponent<Toggle>();
				toggle.onValueChanged.RemoveAllListeners();
				toggle.isOn = false;
				// New toggles join the content's ToggleGroup, which with allowSwitchOff off keeps
				// one toggle selected.
				toggle.group = trnfContent.GetComponent<ToggleGroup>();
			}
			Transform itemImage = rectImage.Find("Background/CostumeItem/ImageEquipment");
			itemImage.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "costume_" + item.CostumeId); 
			itemImage.gameObject.SetActive(true);
			
			Transform frameImage = rectImage.Find("Background/CostumeItem/ImageFrame");
			frameImage.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.CostumeType.Grade.ToString("00"));
			
			rectImage.Find("Label").GetComponent<Text>().text = item.Name;
			Transform objectCheck = rectImage.Find("Background/ImagCheck");
			objectCheck.gameObject.SetActive(false);

			toggle.onValueChanged.AddListener(delegate(bool value) {
				OnValueChangedCostume(toggle);
			});

			// The previously selected costume is turned on again after its listener is attached,
			// so this runs OnValueChangedCostume and refreshes the preview and info.
			if(item.CostumeId == m_nSelectedCostumeId)
			{
				toggle.isOn = true;
			}
		}
		
		for(int i=0; i<nChildCount; i++)
		{
			if(trnfContent.GetChild(i).name == "ToggleCostume")
			{
				Destroy(trnfContent.GetChild(i).gameObject);
			}
		}
		trnfContent.GetComponent<ToggleGroup>().allowSwitchOff = false;
	}
	
	/// <summary>
	/// Only reacts to a toggle turning on; turning off happens when another in the group is
	/// selected, and that one's handler does the work.
	/// </summary>
	private void OnValueChangedCostume(Toggle toggle)
	{
		if(toggle.isOn)
		{
			// Takes the text after the colon, e.g. ToggleCostume:12003 gives 12003.
			m_nSelectedCostumeId = Int32.Parse(toggle.name.Split(':')[1]);
			StartCoroutine(StartDisplayCharacterModel(-0.1f, 20.5f, -0.35f));
			DisplayCostumeInfo();
		}
	}
	
	
	/// <summary>
	/// Positions the preview camera, loads the hero model on first use, and dresses it in the
	/// selected costume or in the equipped gear.
	/// </summary>
	private IEnumerator StartDisplayCharacterModel(float rectY, float fFOV, float rectX = -0.26f)
	{
		Camera camera = m_trnfMdl.GetChild(0).GetComponent<Camera>();
		camera.transform.localPosition = new Vector3 (0f, 2.9f, -10f);
		camera.transform.localEulerAngles = new Vector3 (10f, 0f, 0f);
		// The viewport rect is offset by rectX and rectY, so the defaults and the values from
		// OnValueChangedCostume shift where the model appears on screen.
		camera.rect = new Rect (rectX, rectY, 1f, 1f);
		camera.fieldOfView = fFOV;
		
		int nChildCount = m_trnfMdl.childCount;
		Character character = Config.instance.SelectedPlayCharacter;
		Transform trnf = null;
		// One child means only the camera is there, so the model is loaded asynchronously from
		// Resources, e.g. hero 3 loads Characters/Player03; otherwise the model at child 1 is
		// reused.
		if(nChildCount == 1)
		{
			ResourceRequest req = Resources.LoadAsync(string.Format("Characters/Player{0}", character.ParentHeroId.ToString("0#")));
			yield return req;
			GameObject obj = Instantiate(req.asset as GameObject);
			trnf = obj.transform; 
			trnf.name = "Player" + character.ParentHeroId.ToString("0#");
			trnf.SetParent(m_trnfMdl);
			trnf.localEulerAngles = new Vector3(0f, 180f, 0f);
			trnf.localPosition = new Vector3(0f, 0f, 0f);
			trnf.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			trnf = m_trnfMdl.GetChild(1);
		}
		SwitchEquipment switchEquipment = trnf.GetComponent<SwitchEquipment>();
		switchEquipment.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);
		// A selected costume id above 0 is applied directly; otherwise the costume is removed and
		// every equipped gear piece is put back with its enchant level.
		if(m_nSelectedCostumeId > 0)
		{
			switchEquipment.SetCharacterIdx(character.CharacterId);
			switchEquipment.SetCostume(m_nSelectedCostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
		}
		else{
			switchEquipment.Init(character.CharacterId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
			switchEquipment.RemoveCostume();
			for(int i=0;i<Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count;i++)
			{
				EquippedHeroGear item = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i];
				switchEquipment.ChangeEquipment(item.SlotId, item.HeroGear.GearId, item.HeroGear.EnchantLevel);
			}
		}
		// Waits one frame after dressing before the camera is shown.
		yield return null;
		
		m_trnfMdl.GetChild(0).gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Shows the selected costume's level 0 attributes and, when a level 1 exists, the gain to it,
	/// e.g. 10 at level 0 and 15 at level 1 shows 5.
	/// </summary>
	private void DisplayCostumeInfo()
	{
		Transform trnfBackground = m_trnfDisplay[3].Find("ImageBackground");
		Transform trnfObjInfoContent = trnfBackground.Find("ImageCostumeOption/Scroll View/Viewport/Content");
		// The info panel has ten fixed option slots, Option0 to Option9; all are hidden first and
		// only the ones used are shown again.
		for(int i=0; i<10; i++)
		{
			trnfObjInfoContent.Find("Option"+i).gameObject.SetActive(false);
		}
		if(m_nSelectedCostumeId > 0)
		{
			Costume costume = Config.instance.CostumeList.Find(c=>c.CostumeId == m_nSelectedCostumeId);
			if(costume != null)
			{
				CostumeLevel curCostumeLevel = costume.CostumeLevelList.Find(a=>a.Level == 0);
				CostumeLevel nextCostumeLevel = costume.CostumeLevelList.Find(a=>a.Level == 1);
				
				// Each attribute takes the slot matching its index, so a costume's level 0
				// attributes must fit in the ten slots.
				for(int i = 0; i < curCostumeLevel.CostumeLevelAttrList.Count; i++)
				{
					CostumeLevelAttr costumeLevelAttr = curCostumeLevel.CostumeLevelAttrList[i];
					Transform trnfOption = trnfObjInfoContent.Find("Option" + i);
					trnfOption.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(costumeLevelAttr.AttrId);
					trnfOption.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(costumeLevelAttr.AttrId, costumeLevelAttr.Value);
					if(nextCostumeLevel != null)
					{
						trnfOption.Find("Image").gameObject.SetActive(true);
						trnfOption.Find("TextNextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(costumeLevelAttr.AttrId, nextCostumeLevel.GetAttributeValue(costumeLevelAttr.AttrId) - costumeLevelAttr.Value);
					}
					else
					{
						trnfOption.Find("Image").gameObject.SetActive(false);
						trnfOption.Find("TextNextValue").GetComponent<Text>().text = string.Empty;	
					}
					trnfOption.gameObject.SetActive(true);
				}
				
				trnfObjInfoContent.Find("TextDes").GetComponent<Text>().text = costume.Description;
			}
		}
		else
		{
			trnfObjInfoContent.Find("TextDes").GetComponent<Text>().text = string.Empty;
		}
	}
	#endregion

	#region HelpPopup
	/// <summary>
	/// Shows the costume tab's help popup; its content, one template per costume collection with
	/// display costumes and buffs, is built only on the first open.
	/// </summary>
	private void OpenCollectionHelpPopup()
	{
		Transform trnfPopup = m_trnfDisplay[0].Find("ImageCollectionHelp");
		trnfPopup.gameObject.SetActive(true);
		
		if(!bFirstOpen)
			return;

		bFirstOpen = false;
		List<int> collectionDisplayCostumeId = new List<int>();
		List<CostumeCollectionEntry> collectionEntries_data = new List<CostumeCollectionEntry>();
		CostumeSeries costumeSeries_data = null;

		// Every collection is listed here, not only the character's, in CostumeCollectionList
		// order.
		for(int i=0;i<Config.instance.CostumeCollectionList.Count;i++)
		{
			GameObject obj_template = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "CostumeTemplete"));
			RectTransform rect = obj_template.GetComponent<RectTransform>();
			rect.name = "CostumeTemplete" + i;
			rect.SetParent(trnfPopup.Find("Scroll View/Viewport/Content"));
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);

			collectionEntries_data = Config.instance.CostumeCollectionEntryList.FindAll( a=> a.CostumeCollectionId == Config.instance.CostumeCollectionList[i].CostumeCollectionId);

			for(int j=0; j<collectionEntries_data.Count; j++) 
			{
				costumeSeries_data = Config.instance.CostumeSeriesList.Find(a => a.CostumeSeriesId == collectionEntries_data[j].CostumeSeriesId); 
				
				// Display costume ids are gathered without duplicates across the collection's
				// series, and the list is cleared after each collection.
				if(costumeSeries_data != null && !collectionDisplayCostumeId.Contains(costumeSeries_data.DisplayCostumeId))
					collectionDisplayCostumeId.Add(costumeSeries_data.DisplayCostumeId);
			}
			
			for(int j=0; j<collectionDisplayCostumeId.Count; j++)
			{
				GameObject obj_itemBG = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "ImageBG"));
				RectTransform rectItemBG = obj_itemBG.GetComponent<RectTransform>();
				rectItemBG.name = "ImageBG" + j;
				rectItemBG.SetParent(rect.Find("Image"));
				rectItemBG.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rectItemBG.sizeDelta = new Vector2 (100f, 100f);
				rectItemBG.localScale = new Vector3 (1f, 1f, 1f);
				rectItemBG.localEulerAngles = new Vector3 (0f, 0f, 0f);
				
				rectItemBG.Find("ImageCostume").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "costume_" + collectionDisplayCostumeId[j]);
			}
			collectionDisplayCostumeId.Clear();
			
			rect.Find("TempleteTitle").GetComponent<Text>().text = Config.instance.Dic[Config.instance.CostumeCollectionList[i].NameKey]; 
			
			List<CostumeCollectionBuff> costumeCollectionBuffs = Config.instance.CostumeCollectionBuffList.FindAll(a=> a.CostumeCollectionId == Config.instance.CostumeCollectionList[i].CostumeCollectionId);
			
			// The buff line is a localized prefix followed by one formatted segment per buff,
			// separated by two spaces.
			string TempleteBuffText = Config.instance.Dic["A41_TXT_010"];
			string TempleteBuffText2 = string.Empty;
			for(int j=0; j<costumeCollectionBuffs.Count; j++)
			{
				TempleteBuffText2 += string.Format(Config.instance.Dic["A41_TXT_011"], Config.instance.GetAttrName(costumeCollectionBuffs[j].AttrId), Config.instance.FormatAttributeValue(costumeCollectionBuffs[j].AttrId, costumeCollectionBuffs[j].Value)) + "  ";
			}
			
			rect.Find("BuffText").GetComponent<Text>().text = TempleteBuffText + " " + TempleteBuffText2;
		}
		
		// Listeners are reset so repeated setups don't stack close handlers.
		Button btnClose = trnfPopup.Find("ImageClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(delegate {
			CloseCollectionHelpPopup();
		});
	}

	/// <summary>
	/// Hides the costume tab's help popup if it is showing.
	/// </summary>
	private void CloseCollectionHelpPopup()
	{
		Transform trnfPopup = m_trnfDisplay[0].Find("ImageCollectionHelp");
		if(trnfPopup.gameObject.activeSelf)
		{
			trnfPopup.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same as OpenCollectionHelpPopup but for the list tab's popup (display 2), guarded by its own
	/// bFirstOpen2 flag.
	/// </summary>
	private void OpenCollectionHelpPopup2()
	{
		Transform trnfPopup = m_trnfDisplay[2].Find("ImageCollectionHelp");
		trnfPopup.gameObject.SetActive(true);
		
		if(!bFirstOpen2)
			return;

		bFirstOpen2 = false;
		List<int> collectionDisplayCostumeId = new List<int>();
		List<CostumeCollectionEntry> collectionEntries_data = new List<CostumeCollectionEntry>();
		CostumeSeries costumeSeries_data = null;
		
		for(int i=0;i<Config.instance.CostumeCollectionList.Count;i++)
		{
			GameObject obj_template = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "CostumeTemplete"));
			RectTransform rect = obj_template.GetComponent<RectTransform>();
			rect.name = "CostumeTemplete" + i;
			rect.SetParent(trnfPopup.Find("Scroll View/Viewport/Content"));
			rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rect.sizeDelta = new Vector2 (100f, 100f);
			rect.localScale = new Vector3 (1f, 1f, 1f);
			rect.localEulerAngles = new Vector3 (0f, 0f, 0f);
			
			collectionEntries_data = Config.instance.CostumeCollectionEntryList.FindAll( a=> a.CostumeCollectionId == Config.instance.CostumeCollectionList[i].CostumeCollectionId);
			
			for(int j=0; j<collectionEntries_data.Count; j++) 
			{
				costumeSeries_data = Config.instance.CostumeSeriesList.Find(a => a.CostumeSeriesId == collectionEntries_data[j].CostumeSeriesId); 
				
				if(costumeSeries_data != null && !collectionDisplayCostumeId.Contains(costumeSeries_data.DisplayCostumeId))
					collectionDisplayCostumeId.Add(costumeSeries_data.DisplayCostumeId);
			}
			
			for(int j=0; j<collectionDisplayCostumeId.Count; j++)
			{
				GameObject obj_itemBG = Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_collection", "ImageBG"));
				RectTransform rectItemBG = obj_itemBG.GetComponent<RectTransform>();
				rectItemBG.name = "ImageBG" + j;
				rectItemBG.SetParent(rect.Find("Image"));
				rectItemBG.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rectItemBG.sizeDelta = new Vector2 (100f, 100f);
				rectItemBG.localScale = new Vector3 (1f, 1f, 1f);
				rectItemBG.localEulerAngles = new Vector3 (0f, 0f, 0f);
				
				rectItemBG.Find("ImageCostume").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "costume_" + collectionDisplayCostumeId[j]);
			}
			collectionDisplayCostumeId.Clear();
			
			rect.Find("TempleteTitle").GetComponent<Text>().text = Config.instance.Dic[Config.instance.CostumeCollectionList[i].NameKey]; 
			
			List<CostumeCollectionBuff> costumeCollectionBuffs = Config.instance.CostumeCollectionBuffList.FindAll(a=> a.CostumeCollectionId == Config.instance.CostumeCollectionList[i].CostumeCollectionId);
			
			string TempleteBuffText = Config.instance.Dic["A41_TXT_010"];
			string TempleteBuffText2 = string.Empty;
			for(int j=0; j<costumeCollectionBuffs.Count; j++)
			{
				TempleteBuffText2 += string.Format(Config.instance.Dic["A41_TXT_011"], Config.instance.GetAttrName(costumeCollectionBuffs[j].AttrId), Config.instance.FormatAttributeValue(costumeCollectionBuffs[j].AttrId, costumeCollectionBuffs[j].Value)) + "  ";
			}
			
			rect.Find("BuffText").GetComponent<Text>().text = TempleteBuffText + " " + TempleteBuffText2;
		}
		
		Button btnClose = trnfPopup.Find("ImageClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(delegate {
			CloseCollectionHelpPopup2();
		});
	}
	
	/// <summary>
	/// Hides the list tab's help popup if it is showing.
	/// </summary>
	private void CloseCollectionHelpPopup2()
	{
		Transform trnfPopup = m_trnfDisplay[2].Find("ImageCollectionHelp");
		if(trnfPopup.gameObject.activeSelf)
		{
			trnfPopup.gameObject.SetActive(false);
		}
	}
	#endregion
	
	/// <summary>
	/// Opens tab Idx from outside by switching its toggle on; the toggle's onValueChanged then runs
	/// OnValueChangedLeftMenu, but only if the toggle was off.
	/// </summary>
	public void EntryAction(int Idx) 
	{
		m_trnfBg.Find("Toggles/Toggle" + Idx).GetComponent<Toggle>().isOn = true;
	}
	
	/// <summary>
	/// Opens the gacha market popup and closes this collection popup, the same hand-off pattern
	/// used for tab 4.
	/// </summary>
	void OpenGachaPopup()
	{
		GameUI gameUI = GameObject.Find("GameUI").GetComponent<GameUI> ();  
		gameUI.OpenGachaMarketPopup ();
		gameUI.OnCloseCollectionPopup();
	}
}

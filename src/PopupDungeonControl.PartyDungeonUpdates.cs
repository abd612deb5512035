/*
 * Drives the dungeon popup's side of dungeon info and party lobby updates, writing each server
 * result into both the UI and the cached party data in Config.instance. The gold dungeon panel is
 * filled from a response body. The party methods first resolve the current DungeonParty, either
 * from m_SkyDungeon when it is set or from the dungeon chosen by _selectDungeon, matched on the
 * character's PartyInstanceId. They then edit that party's MemberList and rebuild or patch the
 * rows under m_ParentMemberList. UpdateCursedDockEnter sets _isCreate, and member additions wait
 * on that flag before touching the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ClientCommon.CommandBody;
using RTLService;
using ClientCommon.PacketData;
using System.Linq;
using DG.Tweening;

public partial class PopupDungeonControl : MonoBehaviour
{
	/// <summary>
	/// Opens the daily popup and fills it for the gold dungeon. Only the first entry of
	/// GoldDungeonList is used. The recommended power and the rewards come from the difficulty
	/// whose Tradition matches the selected character.
	/// </summary>
	public void UpdateGoldDungeonInfo(GoldDungeonInfoResponseBody goldDungeonInfoResponseBody)
	{
		this.OpenDailyDungeonPopup();
		this.m_trnfPopupDaily.Find("Display0/ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "dungeon_popup_101");
		GoldDungeon goldDungeon = Config.instance.GoldDungeonList[0];
		this.m_trnfPopupDaily.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_NAME_031"];
		this.m_trnfPopupDaily.Find("Display0/ImageLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_003"];
		// The count turns red once the limit is reached. For example, playCount 3 with EnterCount
		// 3 fails the strict less-than test and is shown red, while 2 of 3 stays white. The same
		// localized format string is used for both colours.
		if (goldDungeonInfoResponseBody.playCount < goldDungeon.EnterCount)
		{
			this.m_trnfPopupDaily.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FFFFFFFF>" + string.Format(Config.instance.Dic["A07_TXT_004"], goldDungeonInfoResponseBody.playCount, goldDungeon.EnterCount) + "</color>";
		}
		else
		{
			this.m_trnfPopupDaily.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FF0000FF>" + string.Format(Config.instance.Dic["A07_TXT_004"], goldDungeonInfoResponseBody.playCount, goldDungeon.EnterCount) + "</color>";
		}
		GoldDungeonDifficulty goldDungeonDifficulty = goldDungeon.GoldDungeonDifficultyList.Find((GoldDungeonDifficulty a) => a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);
		this.m_trnfPopupDaily.Find("Display0/TextList/TextPower/Text1").GetComponent<Text>().text = goldDungeonDifficulty.RecommandPower.ToString("n0");
		if (goldDungeonInfoResponseBody.bestRecords.Length > 0)
		{
			// Each record whose tradition doesn't match writes the "no record" placeholder. A
			// later match overwrites it and breaks out, so the placeholder stays only when no
			// entry has the character's tradition.
			for (int i = 0; i < goldDungeonInfoResponseBody.bestRecords.Length; i++)
			{
				if (goldDungeonInfoResponseBody.bestRecords[i].tradition == Config.instance.SelectedPlayCharacter.Tradition)
				{
					// Text2 holds the placeholder message, so it is cleared before the name and
					// time are shown.
					this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = null;
					this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = RTL.Convert(goldDungeonInfoResponseBody.bestRecords[i].name, RTL.NumberFormat.Arabic, false);
					// Only the Minutes, Seconds and Milliseconds components are formatted, so any
					// whole hours are not displayed. For example, 125 seconds shows minutes 02 and
					// seconds 05, and 3700 seconds shows 01 and 40. The "00" format pads to at
					// least two digits without cutting longer values.
					TimeSpan timeSpan = TimeSpan.FromSeconds((double)goldDungeonInfoResponseBody.bestRecords[i].bestPlayTime);
					this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_047"], timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"), timeSpan.Milliseconds.ToString("00"));
					break;
				}
				this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = null;
				this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = null;
				this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
			}
		}
		else
		{
			this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = null;
			this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = null;
			this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
		}
		if (goldDungeonInfoResponseBody.myBestRecords.Length > 0)
		{
			// Same placeholder-then-overwrite pattern as the overall best records, but for the
			// player's own records. The shown name is the selected character's own name, not a
			// name from the record.
			for (int j = 0; j < goldDungeonInfoResponseBody.myBestRecords.Length; j++)
			{
				if (goldDungeonInfoResponseBody.myBestRecords[j].tradition == Config.instance.SelectedPlayCharacter.Tradition)
				{
					this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = null;
					this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = RTL.Convert(Config.instance.SelectedPlayCharacter.Name, RTL.NumberFormat.Arabic, false);
					TimeSpan myBestPlayTime = TimeSpan.FromSeconds((double)goldDungeonInfoResponseBody.myBestRecords[j].bestPlayTime);
					this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_048"], myBestPlayTime.Minutes.ToString("00"), myBestPlayTime.Seconds.ToString("00"), myBestPlayTime.Milliseconds.ToString("00"));
					break;
				}
				this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = null;
				this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = null;
				this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
			}
		}
		else
		{
			this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = null;
			this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = null;
			this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
		}
		this.InstantiateRewardList(this.m_ParentDailyPopup, goldDungeonDifficulty.GoldDungeonAvailableRewardList);
		// Listeners are cleared first so that repeated info updates don't stack several enter
		// handlers on the same button.
		this.m_trnfPopupDaily.Find("Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
		this.m_trnfPopupDaily.Find("Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate ()
		{
			// The closure captures this response body, so the click passes the playCount that was
			// current when the popup was filled.
			this.OnClickEnterGoldDungeon(goldDungeonInfoResponseBody.playCount);
		});
	}

	/// <summary>
	/// Records the newly created party as the character's in-dungeon state, with PartyDungeon
	/// location, DungeonId 1 and the given instance id. It then closes the party list popup and
	/// runs the same setup as joining.
	/// </summary>
	public void UpdateCursedDockCreate(long instanceid)
	{
		this.hasParty = true;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = instanceid;
		this.ClosePartyPopup();
		this.UpdateCursedDockEnter();
	}

	/// <summary>
	/// Switches the lobby into in-party mode. The close button is rewired, the empty-list notices
	/// are hidden, the party buttons are refreshed and the member rows are built.
	/// </summary>
	public void UpdateCursedDockEnter()
	{
		this.hasParty = true;
		Config.instance.SelectedPlayCharacter.IsDungeonParty = true;
		this.m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		// Two listeners are added and they run in the order added: first the exit prompt with
		// ExitType.CLOSE, then the button sound.
		this.m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
		{
			this.OpenExitPopup(PopupDungeonControl.ExitType.CLOSE);
		});
		this.m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
		{
			this.m_GameUI.PlayButtonSound();
		});
		this.m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(false);
		this.m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(false);
		this.UpdatePartyButtonTextAndListener();
		this.SetPartyButtonActivation(true, true);
		this.CreatePartyMemberList();
		// Setting this last releases any UpdatePartyDungeonMember coroutine that is waiting for
		// the member list to exist.
		this._isCreate = true;
	}

	/// <summary>
	/// Rebuilds the browsable party list from Config.instance.CursedDock. It does nothing while
	/// hasParty is set, so the list never replaces an active party view.
	/// </summary>
	public void UpdateCursedDockList()
	{
		if (this.hasParty)
		{
			return;
		}
		CursedDock cursedDock = Config.instance.CursedDock;
		// Scroll View0 with its scrollbar is the party list view, and View1 with its scrollbar is
		// turned off here.
		this.m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View0").gameObject.SetActive(true);
		this.m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar0").gameObject.SetActive(true);
		this.m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View1").gameObject.SetActive(false);
		this.m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar1").gameObject.SetActive(false);
		this.SetPartyButtonActivation(cursedDock.EnterCount, cursedDock.CursedDockDungeonParty.Count, cursedDock.PlayCount, cursedDock.RequiredMainQuestId);
		// Object.Destroy is deferred until after the current update loop, so childCount stays
		// stable and indexing with i reaches every old row.
		for (int i = 0; i < this.m_ParentPartyList.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.m_ParentPartyList.GetChild(i).gameObject);
		}
		// With no parties, the two notice texts are shown instead of instantiating rows.
		if (Config.instance.CursedDock.CursedDockDungeonParty.Count == 0)
		{
			this.m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(true);
			this.m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(true);
		}
		else
		{
			this.m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(false);
			this.m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(false);
			this.InstantiateParty();
		}
	}

	/// <summary>
	/// Applies the local player's own ready toggle. It shows or hides the Ready marker on the
	/// player's row, copies the flag into the cached party member and swaps the ready button label.
	/// </summary>
	public void UpdatePartyDungeonMemberChangeReady()
	{
		// The row is looked up by a child named after CharacterAccountId, while the party member
		// below is matched by MyAccountHero.AccountHeroId.
		this.m_ParentMemberList.Find(Config.instance.SelectedPlayCharacter.CharacterAccountId + "/Ready").gameObject.SetActive(Config.instance.SelectedPlayCharacter.partyDungeonReady);
		if (this.m_SkyDungeon == null)
		{
			DungeonParty dungeonParty = null;
			switch (this._selectDungeon)
			{
			case PopupDungeonControl.DungeonType.CursedDock:
			{
				dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				PDAccountHero member = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId);
				member.partyDungeonReady = Config.instance.SelectedPlayCharacter.partyDungeonReady;
				break;
			}
			case PopupDungeonControl.DungeonType.FallenCity:
			{
				dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				PDAccountHero member = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId);
				member.partyDungeonReady = Config.instance.SelectedPlayCharacter.partyDungeonReady;
				break;
			}
			case PopupDungeonControl.DungeonType.SecretChamber:
			{
				dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				PDAccountHero member = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId);
				member.partyDungeonReady = Config.instance.SelectedPlayCharacter.partyDungeonReady;
				break;
			}
			// An unrecognized dungeon type returns after the Ready marker is set, but before the
			// cached member or the button label is touched.
			default:
				return;
			}
			// A07_BTN_079 is used while ready and A07_BTN_078 while not.
			if (Config.instance.SelectedPlayCharacter.partyDungeonReady)
			{
				this.m_trnfPartyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_079"];
			}
			else
			{
				this.m_trnfPartyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_078"];
			}
		}
		else
		{
			DungeonParty dungeonParty2 = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty a) => a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			PDAccountHero member = dungeonParty2.MemberList.Find((PDAccountHero a) => a.accountHeroId == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId);
			member.partyDungeonReady = Config.instance.SelectedPlayCharacter.partyDungeonReady;
			if (Config.instance.SelectedPlayCharacter.partyDungeonReady)
			{
				this.m_trnfSkyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_079"];
			}
			else
			{
				this.m_trnfSkyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_078"];
			}
		}
	}

	/// <summary>
	/// Applies another member's ready state, identified by account hero id. It also picks the scene
	/// to load for the current dungeon, which may trigger the automatic start.
	/// </summary>
	public void UpdatePartyDungeonMemberChangeReady(int id, bool isready)
	{
		string sceneName = string.Empty;
		this.m_ParentMemberList.Find(id + "/Ready").gameObject.SetActive(isready);
		if (this.m_SkyDungeon == null)
		{
			DungeonParty dungeonParty = null;
			switch (this._selectDungeon)
			{
			case PopupDungeonControl.DungeonType.CursedDock:
			{
				dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				PDAccountHero member = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == id);
				member.partyDungeonReady = isready;
				sceneName = "CursedDock";
				break;
			}
			case PopupDungeonControl.DungeonType.FallenCity:
			{
				dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				PDAccountHero member = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == id);
				member.partyDungeonReady = isready;
				sceneName = Config.instance.FallenCity.SceneName;
				break;
			}
			case PopupDungeonControl.DungeonType.SecretChamber:
			{
				dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				PDAccountHero member = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == id);
				member.partyDungeonReady = isready;
				// Secret Chamber always starts from the first floor's scene.
				sceneName = Config.instance.SecretChamber.SecretChamberFloorList[0].SceneName;
				break;
			}
			default:
				return;
			}
			// Auto start needs m_bGetAutoStart and exactly five member rows. Rows 1 to 4 are
			// counted and row 0 is skipped. Loading starts only when all four of those are ready
			// and row 0 is named after the local hero. For example, three ready rows give
			// readyCount 3 and nothing happens.
			if (this.m_bGetAutoStart && this.m_ParentMemberList.childCount == 5)
			{
				int readyCount = 0;
				for (int i = 1; i < 5; i++)
				{
					if (this.m_ParentMemberList.GetChild(i).Find("Ready").gameObject.activeSelf)
					{
						readyCount++;
					}
				}
				if (readyCount == 4 && this.m_ParentMemberList.GetChild(0).name == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId.ToString())
				{
					// StartCoroutine with a string looks up a coroutine method named LoadScene on
					// m_GameUI and passes sceneName to it.
					this.m_GameUI.StartCoroutine("LoadScene", sceneName);
				}
			}
		}
		else
		{
			DungeonParty dungeonParty2 = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			PDAccountHero member = dungeonParty2.MemberList.Find((PDAccountHero a) => a.accountHeroId == id);
			member.partyDungeonReady = isready;
			sceneName = this.m_SkyDungeon.SceneName;
			if (this.m_bGetAutoStart && this.m_ParentMemberList.childCount == 5)
			{
				int readyCount = 0;
				for (int j = 1; j < 5; j++)
				{
					if (this.m_ParentMemberList.GetChild(j).Find("Ready").gameObject.activeSelf)
					{
						readyCount++;
					}
				}
				if (readyCount == 4 && this.m_ParentMemberList.GetChild(0).name == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId.ToString())
				{
					// The sky dungeon id is stored before the scene load, which is the only
					// difference from the branch above.
					Config.instance.SelectedPlayCharacter.SkyDungeonId = this.m_SkyDungeon.DungeonId;
					this.m_GameUI.StartCoroutine("LoadScene", sceneName);
				}
			}
		}
	}

	/// <summary>
	/// Moves the member whose id is in m_nSelAccountHeroId to the front of MemberList and rebuilds
	/// the rows. Unlike the overload, it changes only the order and never calls SetMasterId.
	/// </summary>
	public void UpdatePartyDungeonChangeMaster()
	{
		DungeonParty dungeonParty = null;
		PDAccountHero item = null;
		if (this.m_SkyDungeon == null)
		{
			switch (this._selectDungeon)
			{
			case PopupDungeonControl.DungeonType.CursedDock:
				dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			case PopupDungeonControl.DungeonType.FallenCity:
				dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			case PopupDungeonControl.DungeonType.SecretChamber:
				dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			default:
				return;
			}
			item = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == this.m_nSelAccountHeroId);
			// Remove followed by Insert at index 0 puts the chosen member first while keeping the
			// others in their relative order.
			dungeonParty.MemberList.Remove(item);
			dungeonParty.MemberList.Insert(0, item);
			this.CreatePartyMemberList();
		}
		else
		{
			dungeonParty = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty a) => a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			item = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == this.m_nSelAccountHeroId);
			dungeonParty.MemberList.Remove(item);
			dungeonParty.MemberList.Insert(0, item);
			this.CreateSkyPartyMemberList();
		}
	}

	/// <summary>
	/// Applies a master change for the given id. The list is reordered with that member first, the
	/// party's master id is set and the matching member list is rebuilt.
	/// </summary>
	public void UpdatePartyDungeonChangeMaster(int masterId)
	{
		DungeonParty dungeonParty = null;
		PDAccountHero item = null;
		if (this.m_SkyDungeon == null)
		{
			switch (this._selectDungeon)
			{
			case PopupDungeonControl.DungeonType.CursedDock:
				dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			case PopupDungeonControl.DungeonType.FallenCity:
				dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			case PopupDungeonControl.DungeonType.SecretChamber:
				dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			default:
				return;
			}
			// The field is set before the Find because the lambda reads m_nSelAccountHeroId, not
			// masterId.
			this.m_nSelAccountHeroId = masterId;
			item = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == this.m_nSelAccountHeroId);
			dungeonParty.MemberList.Remove(item);
			dungeonParty.MemberList.Insert(0, item);
			dungeonParty.SetMasterId(masterId);
			this.CreatePartyMemberList();
		}
		else
		{
			dungeonParty = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			this.m_nSelAccountHeroId = masterId;
			item = dungeonParty.MemberList.Find((PDAccountHero a) => a.accountHeroId == this.m_nSelAccountHeroId);
			dungeonParty.MemberList.Remove(item);
			dungeonParty.MemberList.Insert(0, item);
			dungeonParty.SetMasterId(masterId);
			this.CreateSkyPartyMemberList();
		}
	}

	/// <summary>
	/// Removes a banished member. An id of -1 means "use the member already selected in
	/// m_nSelAccountHeroId", and any other id replaces that selection.
	/// </summary>
	public void UpdatePartyDungeonBanishMember(int id)
	{
		DungeonParty dungeonParty = null;
		if (id != -1)
		{
			this.m_nSelAccountHeroId = id;
		}
		Debug.Log("CharId." + this.m_nSelAccountHeroId + "를 추방합니다. (FromHeroExitEvent)");
		// The row is destroyed before the party is resolved, so an unrecognized dungeon type
		// returns with the row gone but MemberList unchanged.
		UnityEngine.Object.Destroy(this.m_ParentMemberList.Find(this.m_nSelAccountHeroId.ToString()).gameObject);
		if (this.m_SkyDungeon == null)
		{
			switch (this._selectDungeon)
			{
			case PopupDungeonControl.DungeonType.CursedDock:
				dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			case PopupDungeonControl.DungeonType.FallenCity:
				dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			case PopupDungeonControl.DungeonType.SecretChamber:
				dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				break;
			default:
				return;
			}
		}
		else
		{
			dungeonParty = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
		}
		dungeonParty.MemberList.Remove(dungeonParty.MemberList.Find((PDAccountHero DungeonParty) => DungeonParty.accountHeroId == this.m_nSelAccountHeroId));
		// When the banished id equals the local character's CharacterAccountId, the lobby is left
		// through UpdateLeaveState.
		if (this.m_nSelAccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
		{
			this.UpdateLeaveState();
		}
	}

	/// <summary>
	/// Removes a member that left, both from the cached party and from the UI. It acts only when
	/// the character is in a party, meaning PartyInstanceId is nonzero.
	/// </summary>
	public void UpdatePartyDungeonCheckExistingMember(int id)
	{
		if (this.m_SkyDungeon == null)
		{
			if (Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId != 0L)
			{
				DungeonParty dungeonParty = null;
				switch (this._selectDungeon)
				{
				case PopupDungeonControl.DungeonType.CursedDock:
					dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
					break;
				case PopupDungeonControl.DungeonType.FallenCity:
					dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
					break;
				case PopupDungeonControl.DungeonType.SecretChamber:
					dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
					break;
				default:
					return;
				}
				// An empty member list skips both the removal and the row destruction.
				if (dungeonParty.MemberList.Count > 0)
				{
					Debug.Log("CharId." + id + "가 탈퇴합니다. (PartyDungeonLeaveHandler)");
					dungeonParty.MemberList.Remove(dungeonParty.MemberList.Find((PDAccountHero DungeonParty) => DungeonParty.accountHeroId == id));
					// Row destruction is skipped when no member list parent is assigned, while the
					// data removal above still happens.
					if (this.m_ParentMemberList != null)
					{
						UnityEngine.Object.Destroy(this.m_ParentMemberList.Find(id.ToString()).gameObject);
					}
				}
			}
		}
		else if (Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId != 0L)
		{
			DungeonParty dungeonParty2 = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			if (dungeonParty2.MemberList.Count > 0)
			{
				dungeonParty2.MemberList.Remove(dungeonParty2.MemberList.Find((PDAccountHero DungeonParty) => DungeonParty.accountHeroId == id));
				if (this.m_ParentMemberList != null)
				{
					UnityEngine.Object.Destroy(this.m_ParentMemberList.Find(id.ToString()).gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Leaving the party uses the same state reset as being banished.
	/// </summary>
	public void UpdatePartyDungeonExit()
	{
		this.UpdateLeaveState();
	}

	/// <summary>
	/// Adding a member runs as a coroutine so it can wait for the member list to be built.
	/// </summary>
	public void UpdatePartyDungeonAddMember(PDAccountHero hero)
	{
		base.StartCoroutine(this.UpdatePartyDungeonMember(hero));
	}

	private IEnumerator UpdatePartyDungeonMember(PDAccountHero hero)
	{
		// Waits until UpdateCursedDockEnter has set _isCreate. The party checks that follow use
		// whatever state exists once the wait ends.
		yield return new WaitUntil(() => this._isCreate == true);
		// PartyInstanceId is checked after the wait, so a party left during the wait is not
		// modified.
		if (Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId != 0L)
		{
			DungeonParty dungeonParty = null;
			if (this.m_SkyDungeon == null)
			{
				switch (this._selectDungeon)
				{
				case PopupDungeonControl.DungeonType.CursedDock:
					dungeonParty = Config.instance.CursedDock.CursedDockDungeonParty.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
					break;
				case PopupDungeonControl.DungeonType.FallenCity:
					dungeonParty = Config.instance.FallenCity.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
					break;
				case PopupDungeonControl.DungeonType.SecretChamber:
					dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
					break;
				default:
					break;
				}
				// The new member is appended at the end of the list, leaving the master at index
				// 0, and the rows are rebuilt from the updated list.
				dungeonParty.MemberList.Add(hero);
				this.CreatePartyMemberList();
			}
			else
			{
				// The sky dungeon branch rebuilds with CreateSkyPartyMemberList instead of
				// CreatePartyMemberList.
				dungeonParty = this.m_SkyDungeon.DungeonPartyList.Find((DungeonParty DungeonParty) => DungeonParty.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
				dungeonParty.MemberList.Add(hero);
				this.CreateSkyPartyMemberList();
			}
		}
		yield break;
	}
}

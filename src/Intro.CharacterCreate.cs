/*
 * Builds the server picker for one server group, routes a server click to the controller, stores
 * sound and graphics settings, and runs the character creation screen. SetServerList fills three
 * views from the controller's server data: a recommended list, a single recent server, and the
 * full list. Every item's button carries its server id in its parent's name, which Server_Select
 * parses back when clicked. Character creation starts in CharacterCreate_Open, which resets
 * introData, blocks input for two seconds and selects Mercenary. JobSelect and FaceSelect keep the
 * current choice in introData. CharacterCreate_Create checks the typed name and sends the choice
 * to the controller with 1-based job and face ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Intro : View
{
	/// <summary>
	/// Any child already named for a server id is reactivated and refilled, and a new prefab
	/// instance is made otherwise, so calling this again for the same group does not duplicate
	/// items.
	/// </summary>
	private void SetServerList(int nGroupId)
	{
		Transform trnfServerListContent = ui_Server_Panel.Find("Background/ServerList/Content");
		Transform trnfRecommendServerContent = ui_Server_Panel.Find("Background/RecomendServer/Content");
		GameObject goServerItemPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_intro", "ServerItem");
		// serverList is a separate list of the recommendable servers, taken before the DisplayNo
		// sort below, so that sort does not change its order.
		List<Server> list = this._controller.ServerList.FindAll((Server item) => item.GroupId == nGroupId);
		List<Server> serverList = list.FindAll((Server a) => a.Recommendable == true);
		// The group's RecommendServerConditionType decides how the recommended list is ordered.
		GameServerGroup gameServerGroup = this._controller.GameServerGroupList.Find((GameServerGroup a) => a.GroupId == nGroupId);
		// Servers whose OpenTime is on or after this cutoff, 14 days before local now, get the
		// NewTag. A server opened 10 days ago passes and one opened 20 days ago does not.
		DateTime dateTime = DateTime.Now.AddDays(-14.0);
		// Ascending DisplayNo, so servers numbered 3, 1, 2 are listed as 1, 2, 3.
		list.Sort((Server a, Server b) => {
			if (a.DisplayNo > b.DisplayNo)
			{
				return 1;
			}
			else if (a.DisplayNo < b.DisplayNo)
			{
				return -1;
			}
			return 0;
		});

		if (list.Count > 0)
		{
			// Type 2 sorts by OpenTime ascending and then reverses, so the newest server comes
			// first. Type 1 puts the lowest CurrentUserCount first. Any other value keeps the
			// order FindAll returned.
			if (gameServerGroup.RecommendServerConditionType == 2)
			{
				serverList.Sort((Server server1, Server server2) => { return DateTime.Compare(Convert.ToDateTime(server1.OpenTime), Convert.ToDateTime(server2.OpenTime)); });
				serverList.Reverse();
			}
			else if (gameServerGroup.RecommendServerConditionType == 1)
			{
				serverList.Sort((Server server1, Server server2) => { return server1.CurrentUserCount.CompareTo(server2.CurrentUserCount); });
			}

			GameObject goServerItem;
			for (int i = 0; i < serverList.Count; i++)
			{
				// The lookup name matches the one assigned to component.name further down, which
				// is how a later call finds this item again.
				if (trnfRecommendServerContent.Find("ServerItem:" + serverList[i].VirtualGameServerId) == null)
				{
					goServerItem = Instantiate<GameObject>(goServerItemPrefab);
				}
				else
				{
					goServerItem = trnfRecommendServerContent.Find("ServerItem:" + serverList[i].VirtualGameServerId).gameObject;
					goServerItem.SetActive(true);
				}
				RectTransform component = goServerItem.GetComponent<RectTransform>();
				// Position and scale are reset after reparenting, so a fresh instance and a reused
				// item end up placed alike.
				component.SetParent(trnfRecommendServerContent);
				component.anchoredPosition3D = Vector3.zero;
				component.localScale = Vector3.one;
				// The localized A01_TXT_069 format receives DisplayNo as its first argument.
				component.transform.Find("ServerTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A01_TXT_069"], serverList[i].DisplayNo);
				component.transform.Find("ServerName").GetComponent<Text>().text = RTLService.RTL.Convert(serverList[i].ServerName);
				component.transform.Find("ServerStatus/Text").GetComponent<Text>().text = serverList[i].State;
				component.transform.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A01_BTN_014"];
				component.transform.Find("tagPK/Text").GetComponent<Text>().text = Config.instance.Dic["A01_NAME_010"];

				// Compare returning 1 or 0 means OpenTime is at or after the 14-day cutoff.
				if (DateTime.Compare(Convert.ToDateTime(serverList[i].OpenTime), dateTime) == 1 || DateTime.Compare(Convert.ToDateTime(serverList[i].OpenTime), dateTime) == 0)
				{
					component.transform.Find("NewTag").gameObject.SetActive(true);
					component.transform.Find("NewTag/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_197"];
				}

				// The lock icon shows when hero creation is disabled on that server.
				if (serverList[i].HeroCreateEnabled == true) component.transform.Find("IcoLock").gameObject.SetActive(false);
				else component.transform.Find("IcoLock").gameObject.SetActive(true);

				if (!String.IsNullOrEmpty(serverList[i].TimeZone))
				{
					component.transform.Find("TimeZone").GetComponent<Text>().text = serverList[i].TimeZone;
				}

				// Server_Select depends on this exact "ServerItem:<id>" form, because the button's
				// parent is this item.
				component.name = "ServerItem:" + serverList[i].VirtualGameServerId;
				Button buttonSelect = component.transform.Find("Button").GetComponent<Button>();
				// Listeners are cleared first so a reused item does not pile up handlers. Each
				// click then plays the button sound before Server_Select runs.
				buttonSelect.onClick.RemoveAllListeners();
				buttonSelect.onClick.AddListener(() =>
				{
					Sound_Button_Play();
				});
				buttonSelect.onClick.AddListener(() =>
				{
					Server_Select();
				});

				// A server in maintenance or with StateCode 4 cannot be chosen.
				if (serverList[i].IsMaintenance || serverList[i].StateCode == 4)
				{
					buttonSelect.interactable = false;
				}
				else
				{
					buttonSelect.interactable = true;
				}

				component.transform.Find("tagPK").gameObject.SetActive(serverList[i].PKEnabled);
				// tagLogin marks servers whose id is in the user's server list. Exists runs the
				// lambda at once, so it reads the current i.
				component.transform.Find("tagLogin").gameObject.SetActive(this._controller.UserGameServerList.Exists((int id) => id == serverList[i].VirtualGameServerId));
			}

			// The recent panel is hidden first. It is shown again only when the group has a
			// LastVirtualGameServerId above 0 that matches a server in this group's list.
			GameServerGroup gameServerGroup2 = this._controller.GameServerGroupList.Find((GameServerGroup a) => a.GroupId == nGroupId);
			Server lastGroupGameServer = null;
			ui_Server_Panel.Find("Background/RecentServer").gameObject.SetActive(false);
			if (gameServerGroup2 != null && gameServerGroup2.LastVirtualGameServerId > 0)
			{
				lastGroupGameServer = list.Find((Server a) => a.VirtualGameServerId == gameServerGroup2.LastVirtualGameServerId);
			}

			if (lastGroupGameServer != null)
			{
				// The recent item is not instantiated. The first child of RecentServer is refilled
				// and renamed, so it also works with Server_Select.
				RectTransform component = ui_Server_Panel.Find("Background/RecentServer").GetChild(0).GetComponent<RectTransform>();
				component.transform.Find("ServerTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A01_TXT_069"], lastGroupGameServer.DisplayNo);
				component.transform.Find("ServerName").GetComponent<Text>().text = RTLService.RTL.Convert(lastGroupGameServer.ServerName);
				component.transform.Find("ServerStatus/Text").GetComponent<Text>().text = lastGroupGameServer.State;
				component.transform.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A01_BTN_014"];
				component.transform.Find("tagPK/Text").GetComponent<Text>().text = Config.instance.Dic["A01_NAME_010"];

				// Same at-or-after-cutoff test as for the recommended items.
				if (DateTime.Compare(Convert.ToDateTime(lastGroupGameServer.OpenTime), dateTime) == 1 || DateTime.Compare(Convert.ToDateTime(lastGroupGameServer.OpenTime), dateTime) == 0)
				{
					component.transform.Find("NewTag").gameObject.SetActive(true);
					component.transform.Find("NewTag/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_197"];
				}

				if (lastGroupGameServer.HeroCreateEnabled == true) component.transform.Find("IcoLock").gameObject.SetActive(false);
				else component.transform.Find("IcoLock").gameObject.SetActive(true);

				if (!String.IsNullOrEmpty(lastGroupGameServer.TimeZone))
				{
					component.transform.Find("TimeZone").GetComponent<Text>().text = lastGroupGameServer.TimeZone;
				}

				component.name = "ServerItem:" + lastGroupGameServer.VirtualGameServerId;
				Button buttonSelect = component.transform.Find("Button").GetComponent<Button>();
				buttonSelect.onClick.RemoveAllListeners();
				buttonSelect.onClick.AddListener(() =>
				{
					Sound_Button_Play();
				});
				buttonSelect.onClick.AddListener(() =>
				{
					Server_Select();
				});

				if (lastGroupGameServer.IsMaintenance || lastGroupGameServer.StateCode == 4)
				{
					buttonSelect.interactable = false;
				}
				else
				{
					buttonSelect.interactable = true;
				}

				component.transform.Find("tagPK").gameObject.SetActive(lastGroupGameServer.PKEnabled);
				component.transform.Find("tagLogin").gameObject.SetActive(this._controller.UserGameServerList.Exists((int id) => id == lastGroupGameServer.VirtualGameServerId));

				ui_Server_Panel.Find("Background/RecentServer").gameObject.SetActive(true);
			}

			// The full list uses the same fill as the recommended items, over every server of the
			// group in DisplayNo order.
			for (int i = 0; i < list.Count; i++)
			{
				if (trnfServerListContent.Find("ServerItem:" + list[i].VirtualGameServerId) == null)
				{
					goServerItem = Instantiate<GameObject>(goServerItemPrefab);
				}
				else
				{
					goServerItem = trnfServerListContent.Find("ServerItem:" + list[i].VirtualGameServerId).gameObject;
					goServerItem.SetActive(true);
				}
				RectTransform component = goServerItem.GetComponent<RectTransform>();
				component.SetParent(trnfServerListContent);
				component.anchoredPosition3D = Vector3.zero;
				component.localScale = Vector3.one;
				component.transform.Find("ServerTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A01_TXT_069"], list[i].DisplayNo);
				component.transform.Find("ServerName").GetComponent<Text>().text = RTLService.RTL.Convert(list[i].ServerName);
				component.transform.Find("ServerStatus/Text").GetComponent<Text>().text = list[i].State;
				component.transform.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A01_BTN_014"];
				component.transform.Find("tagPK/Text").GetComponent<Text>().text = Config.instance.Dic["A01_NAME_010"];

				if (DateTime.Compare(Convert.ToDateTime(list[i].OpenTime), dateTime) == 1 || DateTime.Compare(Convert.ToDateTime(list[i].OpenTime), dateTime) == 0)
				{
					component.transform.Find("NewTag").gameObject.SetActive(true);
					component.transform.Find("NewTag/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_197"];
				}

				if (list[i].HeroCreateEnabled == true) component.transform.Find("IcoLock").gameObject.SetActive(false);
				else component.transform.Find("IcoLock").gameObject.SetActive(true);

				if (!String.IsNullOrEmpty(list[i].TimeZone))
				{
					component.transform.Find("TimeZone").GetComponent<Text>().text = list[i].TimeZone;
				}

				component.name = "ServerItem:" + list[i].VirtualGameServerId;
				Button buttonSelect = component.transform.Find("Button").GetComponent<Button>();
				buttonSelect.onClick.RemoveAllListeners();
				buttonSelect.onClick.AddListener(() =>
				{
					Sound_Button_Play();
				});
				buttonSelect.onClick.AddListener(() =>
				{
					Server_Select();
				});

				if (list[i].IsMaintenance || list[i].StateCode == 4)
				{
					buttonSelect.interactable = false;
				}
				else
				{
					buttonSelect.interactable = true;
				}

				component.transform.Find("tagPK").gameObject.SetActive(list[i].PKEnabled);
				// Same immediate Exists check as in the recommended loop, so each item tests its
				// own server id.
				component.transform.Find("tagLogin").gameObject.SetActive(this._controller.UserGameServerList.Exists((int id) => id == list[i].VirtualGameServerId));
			}
		}
		else
		{
			// An empty group hides the recommended and recent sections. The full list's content is
			// left as it is.
			ui_Server_Panel.Find("Background/RecomendServer").gameObject.SetActive(false);
			ui_Server_Panel.Find("Background/RecentServer").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads the clicked button from the EventSystem, takes its parent's name and parses the part
	/// after ':'. For example, "ServerItem:1203" gives 1203. It only works when the selected object
	/// is a button directly under a server item.
	/// </summary>
	private void Server_Select()
	{
		int num = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name.Split(':')[1]);
		this._controller.SelectServer(num);
	}

	/// <summary>
	/// The lobby server title changes only when a server is given and either the FirstLogin key
	/// exists or the call comes from a selection. The server panel is closed in every case.
	/// </summary>
	public void Server_SetServerText(Server lastServerNum, bool bSelectServer = false)
	{
		m_bSelectServer = bSelectServer;
		if (lastServerNum != null)
		{
			if (PlayerPrefs.HasKey("FirstLogin") || bSelectServer)
			{
				this.ui_MainLobby_Panel.Find("Server/Title/Text").GetComponent<Text>().text = RTLService.RTL.Convert(lastServerNum.ServerName);
			}
		}
		this.Server_Close();
	}

	private void Config_Open()
	{
		// The operation is switched before the panel is shown.
		this.SetOperation(Intro.IntroOperation.Config);
		this.ui_Config_Panel.gameObject.SetActive(true);
	}

	private void Config_Close()
	{
		this.ui_Config_Panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys the config panel and drops every reference into it. After this, Config_Open has no
	/// panel to show.
	/// </summary>
	private void Config_Dispose()
	{
		DestroyImmediate(this.ui_Config_Panel.gameObject);
		this.ui_Config_Panel = null;
		this.ui_Config_Panel_Sound = null;
		this.ui_Config_Panel_Graphic = null;
		this.ui_Config_Button_Close = null;
		this.ui_Config_Toggle_Sound0 = null;
		this.ui_Config_Toggle_Sound1 = null;
		this.ui_Config_Toggle_Graphic0 = null;
		this.ui_Config_Toggle_Graphic1 = null;
		this.ui_Config_Toggle_Graphic2 = null;
		this.ui_Config_Toggle_Graphic3 = null;
	}

	/// <summary>
	/// Saves 1 or 0 under BackgroundSoundId, then plays or stops the main or the select BGM, as
	/// isMainSound picks.
	/// </summary>
	private void Config_SetBGMSound(bool isOn)
	{
		PlayerPrefs.SetInt("BackgroundSoundId", (!isOn) ? 0 : 1);
		if (isOn)
		{
			if (this.isMainSound)
			{
				this.Sound_BGM_Play();
			}
			else
			{
				this.Sound_SelectBGM_Play();
			}
		}
		else if (this.isMainSound)
		{
			this.Sound_MainBGM_Stop();
		}
		else
		{
			this.Sound_SelectBGM_Stop();
		}
	}

	private void Config_SetSfxSound(bool isOn)
	{
		// Only the preference is written here. Nothing in this method changes sound playback.
		PlayerPrefs.SetInt("SfxSoundId", (!isOn) ? 0 : 1);
	}

	/// <summary>
	/// The key is written only when the level actually differs. The level is not applied to the
	/// renderer here.
	/// </summary>
	private void Config_SetGraphicQuality(int qualityLevel)
	{
		if (PlayerPrefs.GetInt("QualityLevelId") != qualityLevel)
		{
			PlayerPrefs.SetInt("QualityLevelId", qualityLevel);
		}
	}

	public void Advertising_Init(List<string> urls)
	{

	}

	private void Advertising_Dispose()
	{
		DestroyImmediate(this.ui_Advertising_Panel.gameObject);
		this.ui_Advertising_Panel = null;
	}

	/// <summary>
	/// Outside the Calraro service mode, this only logs.
	/// </summary>
	public void OpenIntro()
	{
		Debug.Log("[Intro] OpenIntro() \n\n");
		if(Config.instance.ServiceMode == EnServiceMode.Calraro)
		{
			this._controller.OpenIntro();
		}
	}

	/// <summary>
	/// Sets the Animation operation and resets introData, whose selected character JobSelect
	/// compares against. The input-blocking coroutine starts even if object creation fails. With
	/// isCameraAnim set, the first character animation waits 0.8 s instead of starting at once.
	/// </summary>
	public void CharacterCreate_Open(bool isCameraAnim)
	{
		this.SetOperation(Intro.IntroOperation.Animation);
		this.introData.Reset();
		base.StartCoroutine(this.CharacterCreate_ClickedBlock());
		if (this.CharacterCreate_ObjectCreate_All())
		{
			this.ui_CharacterCreate_InputField_Name.text = string.Empty;
			this.introCamera.gameObject.SetActive(true);
			this.ui_CharacterCreate_Panel.gameObject.SetActive(true);
			if (isCameraAnim)
			{
				// Mercenary is always the job selected first when the screen opens.
				this.CharacterCreate_JobSelect(Intro.GalmerelCharacter.Mercenary, 0.8f);
			}
			else
			{
				this.CharacterCreate_JobSelect(Intro.GalmerelCharacter.Mercenary, 0f);
			}
		}
	}

	/// <summary>
	/// The first time, both side panels jump off-screen (left to -500, right to 700), wait 0.2 s,
	/// then slide back to zero. Later job switches only slide the right panel.
	/// </summary>
	private IEnumerator CharacterCreate_Open_UIAnimation(bool isfirst)
	{
		if (isfirst == true)
		{
			this.ui_CharacterCreate_Panel_Left.localPosition = new Vector3(-500f, 0f, 0f);
			this.ui_CharacterCreate_Panel_Right.localPosition = new Vector3(700f, 0f, 0f);
			yield return new WaitForSeconds(0.2f);
			this.ui_CharacterCreate_Panel_Left.DOLocalMove(Vector3.zero, 0.3f, false);
			this.ui_CharacterCreate_Panel_Right.DOLocalMove(Vector3.zero, 0.25f, false);
		}
		else
		{
			this.ui_CharacterCreate_Panel_Right.localPosition = new Vector3(700f, 0f, 0f);
			yield return new WaitForSeconds(0.2f);
			this.ui_CharacterCreate_Panel_Right.DOLocalMove(Vector3.zero, 0.25f, false);
		}
		yield break;
	}

	/// <summary>
	/// Turns the EventSystem off for 2 s, so clicks during the intro animation are ignored. It then
	/// switches to the CharacterCreate operation and turns input back on.
	/// </summary>
	private IEnumerator CharacterCreate_ClickedBlock()
	{
		this.mEventSystem.enabled = false;
		yield return new WaitForSeconds(2f);
		this.SetOperation(Intro.IntroOperation.CharacterCreate);
		this.mEventSystem.enabled = true;
		yield break;
	}

	/// <summary>
	/// With no characters yet, it flags isTransform_CreateCharacter and returns to the main lobby.
	/// Otherwise it opens character select. CharacterCreate_Reset always returns true, so both
	/// branches always proceed.
	/// </summary>
	private void CharacterCreate_Close()
	{
		if (Config.instance.CharacterList.Count == 0)
		{
			Config.instance.isTransform_CreateCharacter = true;
			if (this.CharacterCreate_Reset())
			{
				this.ui_CharacterCreate_Panel.gameObject.SetActive(false);
				this.MainLobby_Open();
			}
		}
		else if (this.CharacterCreate_Reset())
		{
			this.ui_CharacterCreate_Panel.gameObject.SetActive(false);
			this.CharacterSelect_Open(false, false);
		}
	}

	/// <summary>
	/// Hides the images of all three jobs and disposes introCharacters 0 through 2. The array must
	/// hold at least three entries, indexed by GalmerelCharacter value.
	/// </summary>
	private bool CharacterCreate_Reset()
	{
		this.CharacterCreate_ChangeImage(Intro.GalmerelCharacter.Mercenary, false);
		this.CharacterCreate_ChangeImage(Intro.GalmerelCharacter.Acrobat, false);
		this.CharacterCreate_ChangeImage(Intro.GalmerelCharacter.Magician, false);
		for (int i = 0; i < 3; i++)
		{
			this.introCharacters[i].Dispose();
		}
		return true;
	}

	private void CharacterCreate_Dispose()
	{
		DestroyImmediate(this.ui_CharacterCreate_Panel.gameObject);
		this.ui_CharacterCreate_Panel = null;
		this.ui_CharacterCreate_Panel_Left = null;
		this.ui_CharacterCreate_Panel_Right = null;
		this.ui_CharacterCreate_Transform_Faces = null;
		this.ui_CharacterCreate_Button_JobsSelect = null;
		this.ui_CharacterCreate_Button_FacesSelect = null;
		this.ui_CharacterCreate_Button_Create = null;
		this.ui_CharacterCreate_Button_Back = null;
		this.ui_CharacterCreate_Image_Stets = null;
		this.ui_CharacterCreate_InputField_Name = null;
		this.ui_CharacterCreate_Text_Description = null;
		this.ui_CharacterCreate_Text_Name = null;
	}

	/// <summary>
	/// Does nothing when the job is already selected. Switching from a real job hides the old one,
	/// animates the new one at once and slides only the right panel. When the previous value is
	/// None, it is the first pick: both panels slide in and the animation waits for delay.
	/// </summary>
	private void CharacterCreate_JobSelect(Intro.GalmerelCharacter characterId, float delay)
	{
		Intro.GalmerelCharacter characterCreate_SelectNumber_Character = this.introData.CharacterCreate_SelectNumber_Character;
		if (!characterCreate_SelectNumber_Character.Equals(characterId))
		{
			if (!characterCreate_SelectNumber_Character.Equals(Intro.GalmerelCharacter.None))
			{
				this.SetTransform_Character(characterCreate_SelectNumber_Character, false);
				this.CharacterCreate_ChangeImage(characterCreate_SelectNumber_Character, false);
				base.StartCoroutine(this.CharacterCreate_CharacterAnimation(characterId, 0f));
				base.StartCoroutine(this.CharacterCreate_Open_UIAnimation(false));
			}
			else
			{
				base.StartCoroutine(this.CharacterCreate_Open_UIAnimation(true));
				base.StartCoroutine(this.CharacterCreate_CharacterAnimation(characterId, delay));
			}
			int num = (int)characterId;
			this.introCharacters[num].transform.scale = this.CharacterScale;
			characterCreate_SelectNumber_Character = characterId;
			this.introData.CharacterCreate_SelectNumber_Character = characterCreate_SelectNumber_Character;
			this.SetTransform_Character(characterCreate_SelectNumber_Character, true);
			this.CharacterCreate_ChangeImage(characterCreate_SelectNumber_Character, true);
			this.CharacterCreate_ChangeText(characterCreate_SelectNumber_Character);
			// The face is cleared to None so FaceSelect's equality check never skips. Without
			// this, a Face2 left over from the previous job would leave the new job's face buttons
			// unstyled.
			this.introData.CharacterCreate_SelectNumber_Face = Intro.CharacterFaces.None;
			this.CharacterCreate_FaceSelect(characterCreate_SelectNumber_Character, Intro.CharacterFaces.Face2);
		}
	}

	/// <summary>
	/// Waits for delay, then fires "skill1" for Mercenary and "win" for the other two. It spawns a
	/// new select effect under the character and plays the character's selection sound.
	/// </summary>
	private IEnumerator CharacterCreate_CharacterAnimation(Intro.GalmerelCharacter characterId, float delay)
	{
		yield return new WaitForSeconds(delay);
		int id = (int)characterId;
		switch (characterId)
		{
		case Intro.GalmerelCharacter.Mercenary:
			this.introCharacters[id].animator.SetTrigger("skill1");
			break;
		case Intro.GalmerelCharacter.Acrobat:
			this.introCharacters[id].animator.SetTrigger("win");
			break;
		case Intro.GalmerelCharacter.Magician:
			this.introCharacters[id].animator.SetTrigger("win");
			break;
		}
		this.introResources.prefab_characterSelect_Fx = UnityEngine.Object.Instantiate<GameObject>(this.introResources.prefab_CharacterCreate_FX);
		this.introResources.prefab_characterSelect_Fx.SetActive(false);
		// The effect is parented first and its local transform is then reset, so it sits at the
		// character's origin with unit scale.
		this.introResources.prefab_characterSelect_Fx.transform.parent = this.introCharacters[id].transform.transform;
		this.introResources.prefab_characterSelect_Fx.transform.localPosition = Vector3.zero;
		this.introResources.prefab_characterSelect_Fx.transform.localEulerAngles = Vector3.zero;
		this.introResources.prefab_characterSelect_Fx.transform.localScale = Vector3.one;
		this.introResources.prefab_characterSelect_Fx.SetActive(true);
		Sound_SelectedCharacter_Play(id);
		yield break;
	}

	private void CharacterCreate_ChangeText(Intro.GalmerelCharacter characterId)
	{
		// DefaultCharacterList is indexed by the enum value, so its order must follow
		// GalmerelCharacter.
		this.ui_CharacterCreate_Text_Name.text = Config.instance.DefaultCharacterList[(int)characterId].Name;
		this.ui_CharacterCreate_Text_Description.text = Config.instance.DefaultCharacterList[(int)characterId].Description;
	}

	/// <summary>
	/// Shows or hides the job's stat image and face group. Frame effects sit under 1-based children
	/// (Character1 matches index 0). Only the active job's frame lights up, and deactivating turns
	/// all of them off. The job button stops taking raycasts while active, so the selected job
	/// can't be clicked again.
	/// </summary>
	private void CharacterCreate_ChangeImage(Intro.GalmerelCharacter characterId, bool isActive)
	{
		int num = (int)characterId;
		this.ui_CharacterCreate_Image_Stets[num].gameObject.SetActive(isActive);
		this.ui_CharacterCreate_Transform_Faces[num].gameObject.SetActive(isActive);
		for (int i = 0; i < this.ui_CharacterCreate_Panel_Left.Find("Character").childCount; i++)
		{
			Transform trnfFrameFx = this.ui_CharacterCreate_Panel_Left.Find("Character/Character" + (i + 1) + "/fx_frm_ch");
			if (trnfFrameFx != null)
			{
				if (isActive)
				{
					if (i == num)
					{
						trnfFrameFx.gameObject.SetActive(true);
					}
					else
					{
						trnfFrameFx.gameObject.SetActive(false);
					}
				}
				else
				{
					trnfFrameFx.gameObject.SetActive(false);
				}
			}
		}
		this.GetSafeComponent<Image>(this.ui_CharacterCreate_Button_JobsSelect[num].gameObject).raycastTarget = !isActive;
	}

	/// <summary>
	/// Face buttons form one flat array with three per job, at index characterId*3 + face. For
	/// example, job value 1 with face value 2 uses index 5. The chosen face is opaque, not
	/// clickable and check-marked. The others are drawn at alpha 150 of 255 and stay clickable.
	/// </summary>
	private void CharacterCreate_FaceSelect(Intro.GalmerelCharacter characterId, Intro.CharacterFaces faceId)
	{
		Intro.CharacterFaces characterCreate_SelectNumber_Face = this.introData.CharacterCreate_SelectNumber_Face;
		if (!characterCreate_SelectNumber_Face.Equals(faceId))
		{
			// The loop runs from Face1 while the face value is below 3, so it covers exactly three
			// buttons per job.
			for (Intro.CharacterFaces characterFaces = Intro.CharacterFaces.Face1; (int)characterFaces < 3; characterFaces++)
			{
				Image safeComponent = this.GetSafeComponent<Image>(this.ui_CharacterCreate_Button_FacesSelect[(int)characterId * 3 + (int)characterFaces].transform);
				if (characterFaces.Equals(faceId))
				{
					safeComponent.raycastTarget = false;
					safeComponent.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
					this.GetSafeComponent<Transform>(this.ui_CharacterCreate_Button_FacesSelect[(int)characterId * 3 + (int)characterFaces].transform, "Frame/CheakMark").gameObject.SetActive(true);
				}
				else
				{
					safeComponent.raycastTarget = true;
					safeComponent.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 150);
					this.GetSafeComponent<Transform>(this.ui_CharacterCreate_Button_FacesSelect[(int)characterId * 3 + (int)characterFaces].transform, "Frame/CheakMark").gameObject.SetActive(false);
				}
			}
			this.introData.CharacterCreate_SelectNumber_Face = faceId;
		}
	}

	/// <summary>
	/// Names containing an ideographic space (U+3000) or an ASCII space are rejected before any
	/// other check.
	/// </summary>
	public void CharacterCreate_Create()
	{
		if (this.ui_CharacterCreate_InputField_Name.text.IndexOf("\u3000") > -1 || this.ui_CharacterCreate_InputField_Name.text.IndexOf(" ") > -1)
		{
			MessageLog_Open(Config.instance.Dic["A01_TXT_071"]);
		}
		else
		{
			string text = this.ui_CharacterCreate_InputField_Name.text.Replace(" ", string.Empty);
			// Next, the name is checked against the configured ban word list.
			if (this.ContainsBanWord(Config.instance.NameBanWordList, text))
			{
				MessageLog_Open(Config.instance.Dic["A01_TXT_060"]);
			}
			else
			{
				// IgnorePatternWhitespace makes the regex ignore unescaped whitespace in the
				// configured patterns.
				Regex regex = new Regex(Config.instance.GameConfig.NameRegex, RegexOptions.IgnorePatternWhitespace);

				Regex subRegex = null;
				if (!string.IsNullOrEmpty(Config.instance.GameConfig.SubNameRegex))
				{
					subRegex = new Regex(Config.instance.GameConfig.SubNameRegex, RegexOptions.IgnorePatternWhitespace);
				}

				Debug.Log("Config.instance.GameConfig.NameRegex ::: " + Config.instance.GameConfig.NameRegex);
				// The length limits for the error message come from the last "{min,max}" in
				// NameRegex. A pattern ending in "{2,12}$" gives "2" and "12". This assumes those
				// braces hold a comma-separated quantifier.
				int startIdx = Config.instance.GameConfig.NameRegex.LastIndexOf("{");
				int middleIdx = Config.instance.GameConfig.NameRegex.LastIndexOf(",");
				int endIdx = Config.instance.GameConfig.NameRegex.LastIndexOf("}");
				string name = Config.instance.GameConfig.NameRegex;
				var minCount = name.Substring(startIdx + 1, middleIdx - startIdx - 1);
				var maxCount = name.Substring(middleIdx + 1, endIdx - middleIdx - 1);

				// With no SubNameRegex, the name must match NameRegex. Otherwise, matching either
				// pattern is enough.
				if (string.IsNullOrEmpty(Config.instance.GameConfig.SubNameRegex))
				{
					if (regex.IsMatch(text))
					{
						this.SimpleLoading_Open();
						this.introData.CharacterCreate_SelectNumber_Name = this.ui_CharacterCreate_InputField_Name.text;
						// Job and face enum values are sent shifted up by one, so a value of 0 is
						// sent as 1. The stored name is the raw input text. The loading screen is
						// opened before the request.
						this._controller.CreateCharacter((int)(this.introData.CharacterCreate_SelectNumber_Character + 1), (int)(this.introData.CharacterCreate_SelectNumber_Face + 1), this.introData.CharacterCreate_SelectNumber_Name);
					}
					else
					{
						MessageLog_Open(string.Format(Config.instance.Dic["A01_TXT_094"], minCount, maxCount));
					}
				}
				else
				{
					if (!regex.IsMatch(text) && !(subRegex != null && subRegex.IsMatch(text)))
					{
						MessageLog_Open(string.Format(Config.instance.Dic["A01_TXT_094"], minCount, maxCount));
					}
					else
					{
						this.SimpleLoading_Open();
						this.introData.CharacterCreate_SelectNumber_Name = this.ui_CharacterCreate_InputField_Name.text;
						// Same 1-based request as the single-pattern branch, sent once either
						// pattern has matched.
						this._controller.CreateCharacter((int)(this.introData.CharacterCreate_SelectNumber_Character + 1), (int)(this.introData.CharacterCreate_SelectNumber_Face + 1), this.introData.CharacterCreate_SelectNumber_Name);
					}
				}
			}
		}
	}
}

/*
 * Drives the intro screen's data-download progress, login panel and game-server selection popup.
 * The progress coroutines poll Config.instance every frame until the data download is done, and
 * AfterLogin waits for the same flag before moving from the main lobby to character select. Login
 * buttons hand off to _controller. The server popup is a chain: switching a region toggle on
 * clears and rebuilds the group toggles, and switching a group toggle on clears and rebuilds the
 * server entries. Toggle objects are reused by name and only hidden between openings; each
 * animation begins by setting the operation to Animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Intro : View
{
	/// <summary>
	/// Runs until Config.instance.IsDoneDataDownload is true, checking once per frame, so it only
	/// does anything when started as a coroutine.
	/// </summary>
	public IEnumerator ShowProgress()
	{
		Transform ui_ProgressBar = this.ui_MainLobby_Panel.Find("ProgressBar");
		Transform ui_Fill = ui_ProgressBar.Find("Fill");
		Text ui_Progress = this.ui_MainLobby_Panel.Find("TextProgress").GetComponent<Text>();
		// The full bar size is read once, and the fill width is scaled from it, so a bar resized
		// while this runs is not reflected.
		Vector2 maxSize = new Vector2(ui_ProgressBar.GetComponent<RectTransform>().sizeDelta.x, ui_ProgressBar.GetComponent<RectTransform>().sizeDelta.y);
		RectTransform fillRect = ui_Fill.GetComponent<RectTransform>();
		ui_ProgressBar.gameObject.SetActive(true);
		ui_Progress.gameObject.SetActive(true);
		while (!Config.instance.IsDoneDataDownload)
		{
			// Progress is a 0..1 fraction: 0.376 shows as 37 because the cast truncates, while the
			// fill gets 37.6% of the captured width.
			ui_Progress.text = string.Format(Config.instance.Dic["A40_TXT_020"], (int)(Config.instance.DataDownloadProgress * 100f));
			fillRect.sizeDelta = new Vector2(maxSize.x * Config.instance.DataDownloadProgress, maxSize.y);
			yield return null;
		}
		// After the loop the text and fill are forced to 100% and full width before both are
		// hidden, even if the last polled fraction was below 1.
		ui_Progress.text = string.Format(Config.instance.Dic["A40_TXT_020"], 100);
		fillRect.sizeDelta = new Vector2(maxSize.x, maxSize.y);
		ui_ProgressBar.gameObject.SetActive(false);
		ui_Progress.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same polling as ShowProgress, but on the logo panel with a fixed English format string
	/// instead of a dictionary entry; here the bar and text stay active at 100% when it ends.
	/// </summary>
	public IEnumerator ShowProgressWhileDownloadingClientText()
	{
		Transform ui_ProgressBar = this.ui_Logo_Panel.Find("ProgressBar");
		Transform ui_Fill = ui_ProgressBar.Find("Fill");
		Text ui_Progress = this.ui_Logo_Panel.Find("TextProgress").GetComponent<Text>();
		Vector2 maxSize = new Vector2(ui_ProgressBar.GetComponent<RectTransform>().sizeDelta.x, ui_ProgressBar.GetComponent<RectTransform>().sizeDelta.y);
		RectTransform fillRect = ui_Fill.GetComponent<RectTransform>();
		ui_ProgressBar.gameObject.SetActive(true);
		ui_Progress.gameObject.SetActive(true);
		while (!Config.instance.IsDoneDataDownload)
		{
			ui_Progress.text = string.Format("Loading Data...({0}%)", (int)(Config.instance.DataDownloadProgress * 100f));
			fillRect.sizeDelta = new Vector2(maxSize.x * Config.instance.DataDownloadProgress, maxSize.y);
			yield return null;
		}
		ui_Progress.text = string.Format("Loading Data...({0}%)", 100);
		fillRect.sizeDelta = new Vector2(maxSize.x, maxSize.y);
	}

	public void GameServerLogin()
	{
		base.StartCoroutine(StartGameServerLogin());
	}

	private IEnumerator StartGameServerLogin()
	{
		// Polls every 0.1 s with no limit until the Photon state name equals "Connected", then
		// closes the loading indicator and sends the login once before breaking out.
		for (;;)
		{
			if (PhotonEngine.Instance.State.ToString() == "Connected")
			{
				SimpleLoading_Close();
				_controller.SendLogin();
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public IEnumerator AfterLogin()
	{
		// Input is switched off for the whole transition, and nothing in this method switches it
		// back on.
		mEventSystem.enabled = false;
		yield return new WaitUntil(() => Config.instance.IsDoneDataDownload);
		// Stops every coroutine on this component, including running progress loops. The animation
		// is started after the stop so that it is not cancelled as well.
		StopAllCoroutines();
		StartCoroutine(GameServerLoginAnimation());
		yield return null;
	}

	private IEnumerator GameServerLoginAnimation()
	{
		// Both branches end on character select. The flag chooses between moving the camera
		// straight to the character view and first replaying the lobby's "GameServerLogin" tweens
		// for 1 s.
		SetOperation(IntroOperation.Animation);
		Sound_MainBGM_Stop();
		Sound_SelectBGM_Play();
		isMainSound = false;
		introCamera_Vignetting.enabled = false;
		if (isTransform_CharacterSelect)
		{
			isTransform_CharacterSelect = false;
			MainLobby_Close();
			introCamera_CharacterView_Transform.Translate();
			CharacterSelect_Open(true, false);
			// The logo panel is disposed only after the 0.8 s wait, once character select has been
			// opened.
			yield return new WaitForSeconds(0.8f);
			Logo_Dispose();
		}
		else
		{
			introCamera_CharacterView_Transform.transform.DOPause();
			ui_MainLobby_Panel.GetComponentInChildren<DOTweenAnimation>().DORestartAllById("GameServerLogin");
			yield return new WaitForSeconds(1f);
			MainLobby_Close();
			CharacterSelect_Open(true, false);
		}
		yield break;
	}

	public void Login_Open()
	{
		SetOperation(IntroOperation.Login);
		// On a first visit the close button is hidden, so the panel offers no way to close it.
		if (_controller.IsFirstVisit)
		{
			ui_Login_Button_Close.gameObject.SetActive(false);
		}
		else
		{
			ui_Login_Button_Close.gameObject.SetActive(true);
		}
		base.StartCoroutine(Login_OpenAnimation());
	}

	public void Login_Close()
	{
		base.StartCoroutine(Login_CloseAnimation());
	}

	private void Login_Dispose()
	{
		// The panel is destroyed at once, and every cached reference to it or its children is
		// nulled, so later code sees null instead of a destroyed object.
		UnityEngine.Object.DestroyImmediate(ui_Login_Panel.gameObject);
		ui_Login_Panel = null;
		ui_Login_Button_FaceBook = null;
		ui_Login_Button_Google = null;
		ui_Login_Button_Guest = null;
		ui_Login_Button_Close = null;
		ui_Login_Text_FirstLogin = null;
		ui_Login_Text_CurrLoginText = null;
	}

	private void Login_FaceBook()
	{
		// A current user with userType 1 is shown a confirmation first. Confirming calls the same
		// controller handler that the else branch calls directly, and cancelling passes no action.
		if (Config.instance.CurrentUser != null && Config.instance.CurrentUser.userType == 1)
		{
			Confirm(Config.instance.Dic["A01_TXT_092"], Config.instance.Dic["A37_BTN_006"], Config.instance.Dic["A37_BTN_007"], _controller.FacebookLoginButton_OnClicked, null);
		}
		else
		{
			_controller.FacebookLoginButton_OnClicked();
		}
	}

	private void Login_Google()
	{
		// Same confirmation rule as Login_FaceBook, routed to the Google handler.
		if (Config.instance.CurrentUser != null && Config.instance.CurrentUser.userType == 1)
		{
			Confirm(Config.instance.Dic["A01_TXT_092"], Config.instance.Dic["A37_BTN_006"], Config.instance.Dic["A37_BTN_007"], _controller.GoogleLoginButton_OnClicked, null);
		}
		else
		{
			_controller.GoogleLoginButton_OnClicked();
		}
	}

	private void Login_Guest()
	{
		_controller.GuestLoginButton_OnClicked();
	}

	private IEnumerator Login_OpenAnimation()
	{
		SetOperation(IntroOperation.Animation);
		ui_Login_Panel.gameObject.SetActive(true);
		// The guest button is hidden only for the SDK connect mode with the JP service code on
		// Android; it is still tweened below while hidden.
		if (Config.instance.ConnectMode == EnConnectMode.WITH_SDK && Config.instance.ServiceCode == EnServiceCode.JP && Config.instance.PlatformID == EnPlatformID.ANDROID)
		{
			ui_Login_Panel.Find("Group/ButtonGuest").gameObject.SetActive(false);
		}
		ui_Login_Text_FirstLogin.gameObject.SetActive(true);
		// All three buttons start at y = -670 and rise to 60 over 0.25 s, each 0.05 s after the
		// previous one. They then settle back to 20 over 0.2 s. The waits add up to 0.5 s plus one
		// frame before the operation returns to Login.
		ui_Login_Button_FaceBook.transform.localPosition = new Vector3(ui_Login_Button_FaceBook.transform.localPosition.x, -670f, ui_Login_Button_FaceBook.transform.localPosition.z);
		ui_Login_Button_Google.transform.localPosition = new Vector3(ui_Login_Button_Google.transform.localPosition.x, -670f, ui_Login_Button_Google.transform.localPosition.z);
		ui_Login_Button_Guest.transform.localPosition = new Vector3(ui_Login_Button_Guest.transform.localPosition.x, -670f, ui_Login_Button_Guest.transform.localPosition.z);
		ui_Login_Button_FaceBook.transform.DOLocalMoveY(60f, 0.25f, false);
		yield return new WaitForSeconds(0.05f);
		ui_Login_Button_Google.transform.DOLocalMoveY(60f, 0.25f, false);
		yield return new WaitForSeconds(0.05f);
		ui_Login_Button_Guest.transform.DOLocalMoveY(60f, 0.25f, false);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		ui_Login_Button_FaceBook.transform.DOLocalMoveY(20f, 0.2f, false);
		yield return new WaitForSeconds(0.05f);
		ui_Login_Button_Google.transform.DOLocalMoveY(20f, 0.2f, false);
		yield return new WaitForSeconds(0.05f);
		ui_Login_Button_Guest.transform.DOLocalMoveY(20f, 0.2f, false);
		yield return new WaitForSeconds(0.2f);
		SetOperation(IntroOperation.Login);
		yield break;
	}

	private IEnumerator Login_CloseAnimation()
	{
		SetOperation(IntroOperation.Animation);
		// The panel and first-login text tweens play backwards while each button punches and flies
		// up to y = 700, again 0.05 s apart.
		ui_Login_Panel.GetComponent<DOTweenAnimation>().DOPlayBackwards();
		ui_Login_Text_FirstLogin.GetComponent<DOTweenAnimation>().DOPlayBackwards();
		ui_Login_Button_FaceBook.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.15f, 1, 1f);
		ui_Login_Button_FaceBook.transform.DOLocalMoveY(700f, 0.25f, false);
		yield return new WaitForSeconds(0.05f);
		ui_Login_Button_Google.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.15f, 1, 1f);
		ui_Login_Button_Google.transform.DOLocalMoveY(700f, 0.25f, false);
		yield return new WaitForSeconds(0.05f);
		ui_Login_Button_Guest.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.15f, 1, 1f);
		ui_Login_Button_Guest.transform.DOLocalMoveY(700f, 0.25f, false);
		// This 0.25 s matches the last button's move, so the objects are deactivated only after
		// that tween has finished.
		yield return new WaitForSeconds(0.25f);
		ui_Login_Text_FirstLogin.gameObject.SetActive(false);
		ui_Login_Panel.gameObject.SetActive(false);
		yield break;
	}

	public void Server_Open()
	{
		// Server_OpenPopup is the method here that closes the loading indicator opened here.
		SimpleLoading_Open();
		_controller.GetServerList(1);
	}

	/// <summary>
	/// Entries are only deactivated, not destroyed. SetServerRegionList finds them again by name
	/// and reactivates them, so reopening creates no duplicates.
	/// </summary>
	private void DestroyServerRegion()
	{
		Transform ui_RegionContent = ui_Server_Panel.Find("Background/ServerRegionList/Content");
		for (int i = 0; i < ui_RegionContent.childCount; i++)
		{
			ui_RegionContent.GetChild(i).gameObject.SetActive(false);
		}
	}

	private void DestroyServerGroup()
	{
		// Group toggles sit under a ViewPort, unlike the region and server entries.
		Transform ui_ServerGroupContent = ui_Server_Panel.Find("Background/ServerGroupList/ViewPort/Content");
		for (int i = 0; i < ui_ServerGroupContent.childCount; i++)
		{
			ui_ServerGroupContent.GetChild(i).gameObject.SetActive(false);
		}
	}

	private void DestroyServerList()
	{
		Transform ui_ServerContent = ui_Server_Panel.Find("Background/ServerList/Content");
		// The recommended-server entries are hidden along with the main server list.
		Transform ui_RecomendServerContent = ui_Server_Panel.Find("Background/RecomendServer/Content");
		for (int i = 0; i < ui_ServerContent.childCount; i++)
		{
			ui_ServerContent.GetChild(i).gameObject.SetActive(false);
		}
		for (int j = 0; j < ui_RecomendServerContent.childCount; j++)
		{
			ui_RecomendServerContent.GetChild(j).gameObject.SetActive(false);
		}
	}

	public void Server_OpenPopup()
	{
		// All three levels are cleared before the regions are rebuilt, because rebuilding may
		// switch a region on and cascade into groups and servers. The panel is shown only after
		// that setup.
		DestroyServerRegion();
		DestroyServerGroup();
		DestroyServerList();
		SetServerRegionList();
		SetOperation(IntroOperation.Server);
		SimpleLoading_Close();
		ui_Server_Panel.gameObject.SetActive(true);
	}

	private void Server_Close()
	{
		// Only regions, groups and the panel are hidden here; server entries stay as they are
		// until the next popup clears them.
		DestroyServerRegion();
		DestroyServerGroup();
		ui_Server_Panel.gameObject.SetActive(false);
	}

	private void Server_Dispose()
	{
		UnityEngine.Object.DestroyImmediate(ui_Server_Panel.gameObject);
		ui_Server_Panel = null;
		ui_Server_Button_Close = null;
	}

	private void SetServerRegionList()
	{
		Transform ui_Content = ui_Server_Panel.Find("Background/ServerRegionList/Content");
		ToggleGroup toggleGroup = ui_Content.GetComponent<ToggleGroup>();
		GameObject goRegionToggle = Config.instance.LoadBundleAsset<GameObject>("gui_intro", "RegionToggle");
		for (int i = 0; i < _controller.GameServerRegionList.Count; i++)
		{
			int nRegionId = _controller.GameServerRegionList[i].RegionId;
			Transform trRegionGroup = null;
			// Each region's toggle is named "RegionGroup:" plus its id, for example
			// "RegionGroup:3", and the lookups in this method rely on that name.
			if (ui_Content.Find("RegionGroup:" + nRegionId) != null)
			{
				trRegionGroup = ui_Content.Find("RegionGroup:" + nRegionId);
				trRegionGroup.gameObject.SetActive(true);
			}
			else if (ui_Content.Find("RegionGroup:" + nRegionId) == null)
			{
				trRegionGroup = UnityEngine.Object.Instantiate<GameObject>(goRegionToggle).transform;
				// SetParent keeps world placement by default, so position and scale are reset to
				// zero and one after reparenting.
				trRegionGroup.SetParent(ui_Content);
				trRegionGroup.name = "RegionGroup:" + nRegionId;
				trRegionGroup.Find("Label").GetComponent<Text>().text = RTLService.RTL.Convert(_controller.GameServerRegionList[i].Name, RTLService.RTL.NumberFormat.Arabic, false);
				RectTransform rectTrRegionGroup = trRegionGroup.GetComponent<RectTransform>();
				rectTrRegionGroup.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rectTrRegionGroup.localScale = new Vector3(1f, 1f, 1f);
				Toggle toggle = trRegionGroup.GetComponent<Toggle>();
				toggle.group = toggleGroup;
				// toggle and nRegionId are declared inside the loop, so each listener captures its
				// own pair rather than the last iteration's values.
				toggle.onValueChanged.RemoveAllListeners();
				toggle.onValueChanged.AddListener(delegate(bool value)
				{
					this.OnValueChangedServerRegionToggle(toggle, nRegionId);
				});
			}
			// Every region starts off and is switched on only by the selection logic below.
			trRegionGroup.GetComponent<Toggle>().isOn = false;
		}
		ui_Server_Panel.Find("Background/RecomendServer").gameObject.SetActive(false);
		ui_Server_Panel.Find("Background/RecentServer").gameObject.SetActive(false);
		// With several regions, selection depends on the "FirstLogin" preference. Without it, a
		// description text replaces the titles and server list, and no region is switched on. With
		// it, the saved server's region is preselected.
		if (_controller.GameServerRegionList.Count > 1)
		{
			if (!PlayerPrefs.HasKey("FirstLogin"))
			{
				Transform ui_Desc = ui_Server_Panel.Find("Background/TextBackground/Text");
				ui_Desc.GetComponent<Text>().text = Config.instance.Dic["A01_TXT_093"];
				ui_Server_Panel.Find("Background/Titles").gameObject.SetActive(false);
				ui_Server_Panel.Find("Background/ServerList").gameObject.SetActive(false);
				ui_Server_Panel.Find("Background/TextBackground").gameObject.SetActive(true);
			}
			else if (_controller.SelectedServer != null)
			{
				// The saved server is mapped to its group, then to its region. If either lookup
				// finds nothing, no region is preselected.
				GameServerGroup groupData = _controller.GameServerGroupList.Find((GameServerGroup a) => a.GroupId == _controller.SelectedServer.GroupId);
				GameServerRegion regionData = (groupData != null) ? _controller.GameServerRegionList.Find((GameServerRegion a) => a.RegionId == groupData.RegionId) : null;
				if (regionData != null)
				{
					// Switching the toggle off and then on makes it raise onValueChanged even if
					// it was already on, because setting isOn to its current value raises no
					// event. That callback builds the region's groups.
					ui_Content.Find("RegionGroup:" + regionData.RegionId).GetComponent<Toggle>().isOn = false;
					ui_Content.Find("RegionGroup:" + regionData.RegionId).GetComponent<Toggle>().isOn = true;
				}
			}
			return;
		}
		// With a single region, the first child is switched on the same way, so it is selected
		// without any choice from the player.
		ui_Content.GetChild(0).GetComponent<Toggle>().isOn = false;
		ui_Content.GetChild(0).GetComponent<Toggle>().isOn = true;
	}

	private void OnValueChangedServerRegionToggle(Toggle toggle, int nRegionId)
	{
		// A ToggleGroup switches the other toggles off when one goes on, so this runs for those
		// too; for them only the label is restyled.
		if (toggle.isOn)
		{
			// Restores the sections that the first-login branch of SetServerRegionList may have
			// hidden.
			if (!ui_Server_Panel.Find("Background/RecomendServer").gameObject.activeSelf)
			{
				ui_Server_Panel.Find("Background/RecomendServer").gameObject.SetActive(true);
			}
			if (!ui_Server_Panel.Find("Background/Titles").gameObject.activeSelf)
			{
				ui_Server_Panel.Find("Background/Titles").gameObject.SetActive(true);
			}
			if (!ui_Server_Panel.Find("Background/ServerList").gameObject.activeSelf)
			{
				ui_Server_Panel.Find("Background/ServerList").gameObject.SetActive(true);
			}
			if (ui_Server_Panel.Find("Background/TextBackground").gameObject.activeSelf)
			{
				ui_Server_Panel.Find("Background/TextBackground").gameObject.SetActive(false);
			}
			toggle.transform.Find("Label").GetComponent<Text>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			toggle.transform.Find("Label").GetComponent<Outline>().enabled = true;
			// Server entries and group toggles from the previous region are hidden before the
			// chosen region's groups are built.
			DestroyServerList();
			DestroyServerGroup();
			SetServerGroupList(nRegionId);
			return;
		}
		toggle.transform.Find("Label").GetComponent<Text>().color = new Color32(165, 180, 226, byte.MaxValue);
		toggle.transform.Find("Label").GetComponent<Outline>().enabled = false;
	}

	private void SetServerGroupList(int nRegionId)
	{
		Transform ui_Content = ui_Server_Panel.Find("Background/ServerGroupList/ViewPort/Content");
		ToggleGroup toggleGroup = ui_Content.GetComponent<ToggleGroup>();
		GameObject goServerToggle = Config.instance.LoadBundleAsset<GameObject>("gui_intro", "Toggle");
		// Groups are filtered to the region. A group that is access-restricted and not allowed
		// gets no toggle and is only recorded in accessLockedGroupIdList.
		List<GameServerGroup> serverGroups = _controller.GameServerGroupList.FindAll((GameServerGroup a) => a.RegionId == nRegionId);
		List<int> accessLockedGroupIdList = new List<int>();
		for (int i = 0; i < serverGroups.Count; i++)
		{
			int nGroupId = serverGroups[i].GroupId;
			if (serverGroups[i].IsAccessRestriction && !serverGroups[i].AccessAllowed)
			{
				accessLockedGroupIdList.Add(serverGroups[i].GroupId);
			}
			else
			{
				Transform trServerGroup = null;
				if (ui_Content.Find("ServerGroup:" + nGroupId) != null)
				{
					trServerGroup = ui_Content.Find("ServerGroup:" + nGroupId);
					trServerGroup.gameObject.SetActive(true);
				}
				else if (ui_Content.Find("ServerGroup:" + nGroupId) == null)
				{
					trServerGroup = UnityEngine.Object.Instantiate<GameObject>(goServerToggle).transform;
					trServerGroup.SetParent(ui_Content);
					trServerGroup.name = "ServerGroup:" + nGroupId;
					trServerGroup.Find("Label").GetComponent<Text>().text = RTLService.RTL.Convert(serverGroups[i].Name, RTLService.RTL.NumberFormat.Arabic, false);
					RectTransform rectTrServerGroup = trServerGroup.GetComponent<RectTransform>();
					rectTrServerGroup.anchoredPosition3D = new Vector3(0f, 0f, 0f);
					rectTrServerGroup.localScale = new Vector3(1f, 1f, 1f);
					Toggle toggle = trServerGroup.GetComponent<Toggle>();
					toggle.group = toggleGroup;
					toggle.isOn = false;
					toggle.onValueChanged.RemoveAllListeners();
					toggle.onValueChanged.AddListener(delegate(bool value)
					{
						this.OnValueChangedServerGroupToggle(toggle, nGroupId);
					});
				}
				trServerGroup.GetComponent<Toggle>().isOn = false;
			}
		}
		// These sections are hidden again; switching a group on shows the recommended section once
		// more.
		ui_Server_Panel.Find("Background/RecomendServer").gameObject.SetActive(false);
		ui_Server_Panel.Find("Background/RecentServer").gameObject.SetActive(false);
		// serverGroups still counts locked groups. For example, with two groups where the saved
		// one is locked, the else branch switches on the first active toggle. If every group is
		// locked, no child is active and nothing is selected.
		if (serverGroups.Count > 1)
		{
			GameServerGroup recentSelectedGroup = (_controller.SelectedServer != null) ? serverGroups.Find((GameServerGroup a) => a.GroupId == _controller.SelectedServer.GroupId) : null;
			if (_controller.SelectedServer != null && recentSelectedGroup != null && !accessLockedGroupIdList.Contains(recentSelectedGroup.GroupId))
			{
				// The saved group is reselected only when the "FirstLogin" preference exists;
				// otherwise the first active toggle is chosen.
				if (PlayerPrefs.HasKey("FirstLogin"))
				{
					ui_Content.Find("ServerGroup:" + _controller.SelectedServer.GroupId).GetComponent<Toggle>().isOn = false;
					ui_Content.Find("ServerGroup:" + _controller.SelectedServer.GroupId).GetComponent<Toggle>().isOn = true;
				}
				else
				{
					// "First active" follows sibling order, and hidden toggles left from other
					// regions are skipped.
					for (int j = 0; j < ui_Content.childCount; j++)
					{
						if (ui_Content.GetChild(j).gameObject.activeSelf)
						{
							ui_Content.GetChild(j).GetComponent<Toggle>().isOn = false;
							ui_Content.GetChild(j).GetComponent<Toggle>().isOn = true;
							break;
						}
					}
				}
			}
			else
			{
				for (int k = 0; k < ui_Content.childCount; k++)
				{
					if (ui_Content.GetChild(k).gameObject.activeSelf)
					{
						ui_Content.GetChild(k).GetComponent<Toggle>().isOn = false;
						ui_Content.GetChild(k).GetComponent<Toggle>().isOn = true;
						break;
					}
				}
			}
		}
		else if (serverGroups.Count == 1)
		{
			// A single group goes through the same scan; if that group is locked, nothing is
			// switched on.
			for (int k = 0; k < ui_Content.childCount; k++)
			{
				if (ui_Content.GetChild(k).gameObject.activeSelf)
				{
					ui_Content.GetChild(k).GetComponent<Toggle>().isOn = false;
					ui_Content.GetChild(k).GetComponent<Toggle>().isOn = true;
					break;
				}
			}
		}
	}

	private void OnValueChangedServerGroupToggle(Toggle toggle, int nGroupId)
	{
		// Switching on restyles the label, clears the shown servers and fills the list for
		// nGroupId; switching off only restores the label color.
		if (toggle.isOn)
		{
			if (!ui_Server_Panel.Find("Background/RecomendServer").gameObject.activeSelf)
			{
				ui_Server_Panel.Find("Background/RecomendServer").gameObject.SetActive(true);
			}
			if (ui_Server_Panel.Find("Background/TextBackground").gameObject.activeSelf)
			{
				ui_Server_Panel.Find("Background/TextBackground").gameObject.SetActive(false);
			}
			toggle.transform.Find("Label").GetComponent<Text>().color = new Color32(109, 60, 30, byte.MaxValue);
			DestroyServerList();
			SetServerList(nGroupId);
			return;
		}
		toggle.transform.Find("Label").GetComponent<Text>().color = new Color32(219, 167, 113, byte.MaxValue);
	}
}

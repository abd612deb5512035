/*
 * Drives the pet-ride button, the bottom and right-bottom menus, the buff icon strip and the hero
 * skill buttons, reading player state from Config.instance.SelectedPlayCharacter and writing it
 * into child transforms found by path. Ride presses are rate-limited and go to the player's
 * control, and a coroutine counts repeated successful rides inside a short window. UpdateBuffs is
 * the central rebuild: it destroys and recreates one toggle per active buff, selects the first so
 * that OnSelectBuffItem fills the detail panel, then refreshes battle power, HP and skills.
 * Opening the bottom menu hides the joystick, chat and one right-bottom panel, and closing
 * restores them after the grid animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections;

public partial class GameUI : MonoBehaviour
{
	public void TogglePetRideButton()
	{
		// A character with zero or negative HP can neither mount nor dismount.
		if (Config.instance.SelectedPlayCharacter.Hp <= 0)
			return;

		// Presses are debounced with unscaled real time, so a time-scale change does not affect
		// it. For example, a press at 10.0 sets the gate to 10.25, so a press at 10.1 is ignored
		// and one at 10.3 goes through.
		if (m_fRideButtonTime < Time.realtimeSinceStartup)
		{
			// The same button alternates between mounting and dismounting, based on the
			// character's current IsRiding flag.
			if (!Config.instance.SelectedPlayCharacter.IsRiding)
			{
				RidePet();
			}
			else
			{
				UnRidePet();
			}

			// The gate only moves forward after an accepted press, so presses that are ignored do
			// not extend the wait.
			m_fRideButtonTime = Time.realtimeSinceStartup + 0.25f;
		}
	}

	public void UpdateRidePetButton(bool flag)
	{
		// Exactly one of the two backgrounds is active at any time, and the label switches between
		// two dictionary entries on the same flag.
		m_trnfPanelMenuBottom.Find("Default/ButtonMenuPetRide/Background_Off").gameObject.SetActive(!flag);
		m_trnfPanelMenuBottom.Find("Default/ButtonMenuPetRide/Background_On").gameObject.SetActive(flag);
		m_trnfPanelMenuBottom.Find("Default/ButtonMenuPetRide/Text").GetComponent<Text>().text = (flag == true) ? Config.instance.Dic["A02_BTN_062"] : Config.instance.Dic["A02_BTN_061"];
	}

	private void RidePet()
	{
		if (InGameController.Inst == null)
			return;

		CPlayerObject Player = InGameController.Inst.FindPlayer();
		if (Player != null)
		{
			// The result code picks the feedback: 0 feeds the ride counter, 1 and 2 each show
			// their own top toast, and any other value shows nothing.
			int result = Player.playerControl.StartRidePet();
			switch (result)
			{
				case 0:
					// The first successful ride opens a counting window without counting itself.
					// Later successes while that window is open increment m_nRideCount, which
					// EasterEgg1 polls.
					if (easterEgg1 == null)
                    {
						easterEgg1 = StartCoroutine(EasterEgg1());
                    }
                    else
                    {
						m_nRideCount++;
                    }
					break;
				case 1:
					DisplayToastMessage(Config.instance.Dic["A31_TXT_035"], ToastType.Normal, ToastPosition.Top);
					break;
				case 2:
					DisplayToastMessage(Config.instance.Dic["A31_TXT_032"], ToastType.Normal, ToastPosition.Top);
					break;
			}
		}
	}

	private void UnRidePet()
    {
        if (InGameController.Inst == null)
            return;

		CPlayerObject Player = InGameController.Inst.FindPlayer();
        if (Player != null)
        {
			Player.playerControl.EndRidePet();
        }
	}

	#region BottomMenu

	/// <summary>
	/// The window lasts 4 seconds of scaled time, because it advances by Time.deltaTime. If
	/// m_nRideCount reaches 4 in that time, one toast is shown. Since the button alternates
	/// mounting and dismounting with a 0.25 s gate, four more rides need at least seven further
	/// presses, which takes 1.75 s or more, so this fits inside the window.
	/// </summary>
	private IEnumerator EasterEgg1()
	{
		float fTime = 0f;
		while(fTime < 4f)
        {
            // The count is checked before each frame's wait, so the toast can appear on the same
            // frame the fourth extra ride lands.
            if (m_nRideCount >= 4)
            {
				DisplayToastMessage(Config.instance.Dic["EASTER_DESC_0001"], ToastType.Normal, ToastPosition.Top);
				// Both exits clear the counter and the coroutine handle, so the next successful
				// ride in RidePet starts a fresh window instead of incrementing a stale count.
				m_nRideCount = 0;
				easterEgg1 = null;
				yield break;
			}

			yield return null;
			fTime += Time.deltaTime;
		}

		m_nRideCount = 0;
		easterEgg1 = null;
	}

	/// <summary>
	/// Unsubscribes itself first, so the handler runs once per opening; OnValueChangedBottomMenu
	/// subscribes it again each time the menu opens.
	/// </summary>
	private void CloseBottomMenu()
	{
		PopupClear -= CloseBottomMenu;

		m_trnfJoystickImg.gameObject.SetActive(true);
		m_trnfPanelChat.gameObject.SetActive(true);

		// Clearing the toggle moves the menu state to closed, which is the state the off branch of
		// OnValueChangedBottomMenu handles.
		m_trnfPanelMenuBottom.Find("Toggle").GetComponent<Toggle>().isOn = false;
	}

	public void OnValueChangedBottomMenu()
	{
		Toggle toggle = m_trnfPanelMenuBottom.Find("Toggle").GetComponent<Toggle>();

		// The open flag mirrors the toggle before either branch runs, so it already reads false
		// while the close animation is still playing.
		m_bBottomMenuOpen = toggle.isOn;

		if (toggle.isOn)
		{
			PopupClear += CloseBottomMenu;

			// The joystick is reset before it is hidden.
			m_trnfJoystickImg.GetComponent<CJoyStick>().Reset();

			m_trnfPanelMenuBottom.Find("Background").gameObject.SetActive(true);
			m_trnfPanelMenuBottom.Find("Image").gameObject.SetActive(true);
			m_trnfPanelMenuBottom.Find("Grid").gameObject.SetActive(true);
			m_trnfPanelMenuBottom.Find("Default").gameObject.SetActive(false);

			m_trnfJoystickImg.gameObject.SetActive(false);
			m_trnfPanelChat.gameObject.SetActive(false);

			// In these two scenes the town right-bottom panel is the one hidden. Everywhere else
			// the battle panel is hidden and the hero skills are refreshed. CloseBottomGridMenu
			// mirrors this choice when it restores the panels.
			if (SceneManager.GetActiveScene().name.Equals("Town") || SceneManager.GetActiveScene().name.Equals("Region_08"))
				m_trnfPanelMenuRightBottom1.gameObject.SetActive(false);
			else
			{
				m_trnfPanelMenuRightBottom2.gameObject.SetActive(false);
				UpdateHeroSkills();
			}

			// The toggle itself is hidden while the grid is open.
			toggle.gameObject.SetActive(false);
		}
		else
		{
			// Closing runs as a coroutine, so the grid's exit animation can finish before the
			// default layout returns.
			StartCoroutine(CloseBottomGridMenu(toggle));
		}
	}

	private IEnumerator CloseBottomGridMenu(Toggle toggle)
	{
		// If the grid was never opened there is nothing to animate or restore, so the coroutine
		// stops here.
		if (!m_trnfPanelMenuBottom.Find("Grid").gameObject.activeSelf)
			yield break;

		// Waits for the grid's 0.2 s end animation before swapping panels, so the grid does not
		// vanish mid-animation.
		yield return m_trnfPanelMenuBottom.Find("Grid").GetComponent<BottomMenuAnimController>().EndCenterAnim(0.2f);

		m_trnfPanelMenuBottom.Find("Background").gameObject.SetActive(false);
		m_trnfPanelMenuBottom.Find("Image").gameObject.SetActive(false);
		m_trnfPanelMenuBottom.Find("Grid").gameObject.SetActive(false);
		m_trnfPanelMenuBottom.Find("Default").gameObject.SetActive(true);

		m_trnfJoystickImg.gameObject.SetActive(true);
		m_trnfPanelChat.gameObject.SetActive(true);

		if (SceneManager.GetActiveScene().name.Equals("Town") || SceneManager.GetActiveScene().name.Equals("Region_08"))
			m_trnfPanelMenuRightBottom1.gameObject.SetActive(true);
		else
		{
			m_trnfPanelMenuRightBottom2.gameObject.SetActive(true);
			UpdateHeroSkills();
		}

		toggle.gameObject.SetActive(true);
	}


	#endregion

	/// <summary>
	/// Forwards handler registration to the shared _controller.
	/// </summary>
	public void RegisterHandlers(ViewController controller)
	{
		_controller.RegisterHandlers(controller);
	}

	#region RightBottom

	/// <summary>
	/// Hides both right-bottom panels and the auto-player button together.
	/// </summary>
	public void CloseRightBottomMenu()
	{
		m_trnfPanelMenuRightBottom1.gameObject.SetActive(false);
		m_trnfPanelMenuRightBottom2.gameObject.SetActive(false);

		ShowAutoPlayerButton(false);
	}

	/// <summary>
	/// The town and battle panels are always set to opposite states, and the auto-player button
	/// follows the battle panel.
	/// </summary>
	public void ShowRightBottomTownMenu(bool bVisible = true)
	{
		m_trnfPanelMenuRightBottom1.gameObject.SetActive(bVisible);
		m_trnfPanelMenuRightBottom2.gameObject.SetActive(!bVisible);

		ShowAutoPlayerButton(!bVisible);
	}

	/// <summary>
	/// Same complementary switch as ShowRightBottomTownMenu, seen from the battle panel's side.
	/// </summary>
	public void ShowRightBottomBattleMenu(bool bVisible = true)
	{
		m_trnfPanelMenuRightBottom2.gameObject.SetActive(bVisible);

		ShowAutoPlayerButton(bVisible);

		m_trnfPanelMenuRightBottom1.gameObject.SetActive(!bVisible);
	}

	#endregion

	#region Buff

	public void ClearGoodsBuffs()
	{
		// SaveCurrentBattlePower is called before the character's buffs change, and UpdateBuffs
		// afterwards refreshes the battle power display.
		SaveCurrentBattlePower();
		Config.instance.SelectedPlayCharacter.ClearGoodsBuffs();

		UpdateBuffs();
	}

	public void UpdateBuffs()
	{
		// Each buff icon is a toggle under this grid. The grid's ToggleGroup means only one can be
		// selected, and that selection drives the detail panel.
		var trnfBuffGrid = m_trnfPanelBuff.Find("ImageBuffList/Grid");

		Toggle togFirst = null;
		// The child count is read once. Unity's Destroy removes objects at the end of the frame,
		// so the children stay indexable throughout the loop.
		var nChildCount = trnfBuffGrid.childCount;
		var BuffCnt = 0;
		for (int ch = 0; ch < nChildCount; ch++)
		{
			Destroy(trnfBuffGrid.GetChild(ch).gameObject);
		}
		if (Config.instance.SelectedPlayCharacter.CurrentFame != null)
		{
			var togId01 = MakeBuffItem(trnfBuffGrid, 1);
			// Icons are added in a fixed order: fame, achievement, VIP, skill and ultimate-skill
			// buffs, world, five elixirs, gold, diamond, arena, tournament, guild, full moon, and
			// guild battlefield. togFirst keeps the first one created, and it becomes the default
			// selection.
			togFirst = togFirst ?? togId01;
			BuffCnt += 1;
		}

		if (Config.instance.SelectedPlayCharacter.CurrentAchieve != null)
		{
			var togId02 = MakeBuffItem(trnfBuffGrid, 2);
			togFirst = togFirst ?? togId02;
			BuffCnt += 1;
		}

		var cVipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
		if (cVipLevel != null)
		{
			var togId03 = MakeBuffItem(trnfBuffGrid, 3);
			togFirst = togFirst ?? togId03;
			BuffCnt += 1;
		}

		// Skill buffs are found by the pair of AttrId and BuffType. An icon appears only while the
		// buff's EndTime is still ahead of the unscaled real time.
		BaseBuff ifBuff = Config.instance.SelectedPlayCharacter.BuffList.Find(x => x.AttrId == 17 && x.BuffType == EnBuffType.Skill);
		if (ifBuff != null && ifBuff.EndTime > Time.realtimeSinceStartup)
		{
			// The third argument turns on the icon's timer label. The fame, achievement, VIP and
			// world icons are created without it.
			var togId04 = MakeBuffItem(trnfBuffGrid, 4, true);
			togFirst = togFirst ?? togId04;
			BuffCnt += 1;
		}

		BaseBuff wallBuff = Config.instance.SelectedPlayCharacter.BuffList.Find(x => x.AttrId == 29 && x.BuffType == EnBuffType.Skill);
		if (wallBuff != null && wallBuff.EndTime > Time.realtimeSinceStartup)
		{
			var togId05 = MakeBuffItem(trnfBuffGrid, 5, true);
			togFirst = togFirst ?? togId05;
			BuffCnt += 1;
		}

		BaseBuff RestBuff = Config.instance.SelectedPlayCharacter.BuffList.Find(x => x.AttrId == 13 && x.BuffType == EnBuffType.Skill);
		if (RestBuff != null && RestBuff.EndTime > Time.realtimeSinceStartup)
		{
			var togId20 = MakeBuffItem(trnfBuffGrid, 20, true);
			togFirst = togFirst ?? togId20;
			BuffCnt += 1;
		}

		BaseBuff GettolikaBuff = Config.instance.SelectedPlayCharacter.BuffList.Find(x => x.AttrId == 17 && x.BuffType == EnBuffType.UltimateSkill);
		if (GettolikaBuff != null && GettolikaBuff.EndTime > Time.realtimeSinceStartup)
		{
			var togId33 = MakeBuffItem(trnfBuffGrid, 33, true);
			togFirst = togFirst ?? togId33;
			BuffCnt += 1;
		}

		BaseBuff InfirmBuff = Config.instance.SelectedPlayCharacter.BuffList.Find(x => x.AttrId == 13 && x.BuffType == EnBuffType.UltimateSkill);
		if (InfirmBuff != null && InfirmBuff.EndTime > Time.realtimeSinceStartup)
		{
			var togId34 = MakeBuffItem(trnfBuffGrid, 34, true);
			togFirst = togFirst ?? togId34;
			BuffCnt += 1;
		}

		BaseBuff RotenBuff = Config.instance.SelectedPlayCharacter.BuffList.Find(x => x.AttrId == 23 && x.BuffType == EnBuffType.UltimateSkill);
		if (RotenBuff != null && RotenBuff.EndTime > Time.realtimeSinceStartup)
		{
			var togId32 = MakeBuffItem(trnfBuffGrid, 32, true);
			togFirst = togFirst ?? togId32;
			BuffCnt += 1;
		}
		// The world icon depends only on a positive Value, not on an end time.
		if (Config.instance.SelectedPlayCharacter.WorldBuff.Value > 0)
		{
			var togId06 = MakeBuffItem(trnfBuffGrid, 6);
			togFirst = togFirst ?? togId06;
			BuffCnt += 1;
		}

		// The elixir slots are indexed directly from 0 to 4, so ElixirList must hold at least five
		// entries. Slot k gets icon id 7 + k.
		if (Config.instance.SelectedPlayCharacter.ElixirList[0].EndTime > Time.realtimeSinceStartup)
		{
			var togId07 = MakeBuffItem(trnfBuffGrid, 7, true);
			togFirst = togFirst ?? togId07;
			BuffCnt += 1;
		}

		if (Config.instance.SelectedPlayCharacter.ElixirList[1].EndTime > Time.realtimeSinceStartup)
		{
			var togId08 = MakeBuffItem(trnfBuffGrid, 8, true);
			togFirst = togFirst ?? togId08;
			BuffCnt += 1;
		}

		if (Config.instance.SelectedPlayCharacter.ElixirList[2].EndTime > Time.realtimeSinceStartup)
		{
			var togId09 = MakeBuffItem(trnfBuffGrid, 9, true);
			togFirst = togFirst ?? togId09;
			BuffCnt += 1;
		}

		if (Config.instance.SelectedPlayCharacter.ElixirList[3].EndTime > Time.realtimeSinceStartup)
		{
			var togId10 = MakeBuffItem(trnfBuffGrid, 10, true);
			togFirst = togFirst ?? togId10;
			BuffCnt += 1;
		}

		if (Config.instance.SelectedPlayCharacter.ElixirList[4].EndTime > Time.realtimeSinceStartup)
		{
			var togId11 = MakeBuffItem(trnfBuffGrid, 11, true);
			togFirst = togFirst ?? togId11;
			BuffCnt += 1;
		}

		BaseBuff buff0619 = Config.instance.SelectedPlayCharacter.GoldBuffList.Find(x => x.AttrId == 17);
		if (buff0619 != null && buff0619.EndTime > Time.realtimeSinceStartup)
		{
			var togId12 = MakeBuffItem(trnfBuffGrid, 12, true);
			togFirst = togFirst ?? togId12;
			BuffCnt += 1;
		}

		BaseBuff buff0620 = Config.instance.SelectedPlayCharacter.DiaBuffList.Find(x => x.AttrId == 17);
		if (buff0620 != null && buff0620.EndTime > Time.realtimeSinceStartup)
		{
			var togId13 = MakeBuffItem(trnfBuffGrid, 13, true);
			togFirst = togFirst ?? togId13;
			BuffCnt += 1;
		}

		BaseBuff buff062001 = Config.instance.Arena.ArenaWinnerBuffList[0];
		if (buff062001 != null && buff062001.EndTime > Time.realtimeSinceStartup)
		{
			var togId15 = MakeBuffItem(trnfBuffGrid, 15, true);
			togFirst = togFirst ?? togId15;
			BuffCnt += 1;
		}

		BaseBuff Buff062002 = Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList[0];
		if (Buff062002 != null && Buff062002.EndTime > Time.realtimeSinceStartup)
		{
			var togId35 = MakeBuffItem(trnfBuffGrid, 35, true);
			togFirst = togFirst ?? togId35;
			BuffCnt += 1;
		}

		// The four guild slots map to icon ids 16 to 19. OnSelectBuffItem maps them back with nId
		// − 16 for this list and nId − 15 for the guild buff definitions.
		for (int i = 0; i < 4; i++)
		{
			if (Config.instance.SelectedPlayCharacter.GuildBuffList[i].EndTime > Time.realtimeSinceStartup)
			{
				var togGuildid = MakeBuffItem(trnfBuffGrid, 16 + i, true);
				togFirst = togFirst ?? togGuildid;
				BuffCnt += 1;
			}
		}

		if ((Config.instance.SelectedPlayCharacter.FullMoonBuff != null) && (Config.instance.SelectedPlayCharacter.FullMoonBuff.EndTime > Time.realtimeSinceStartup))
		{
			// The icon id is offset by 20. OnSelectBuffItem handles ids 21 through 25 for this
			// entry by showing the FullMoonBuff alone. The HUD is refreshed whenever the full-moon
			// icon is added.
			var togFull = MakeBuffItem(trnfBuffGrid, Config.instance.SelectedPlayCharacter.FullMoonBuffId + 20, true);
			togFirst = togFirst ?? togFull;
			BuffCnt += 1;

			UpdatePlayerHUD();
		}


		BaseBuff buff1001 = Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList[0];

		if (buff1001.EndTime > Time.realtimeSinceStartup)
		{
			var togId27 = MakeBuffItem(trnfBuffGrid, 27, true);
			togFirst = togFirst ?? togId27;
			BuffCnt += 1;
		}

		// SetBuff receives the number of icons created, which is also the number of conditions
		// that passed above.
		SetBuff(BuffCnt);

		// With no icons, the detail panel is hidden. Otherwise, setting the first toggle on fires
		// its listener, which calls OnSelectBuffItem and shows the panel.
		if (togFirst == null)
			m_trnfPanelBuff.Find("ImageBuffInfo").gameObject.SetActive(false);
		else
			togFirst.isOn = true;

		Config.instance.SelectedPlayCharacter.UpdateSetBuff(DisplayToastMessage, false);
		// The battle power display is skipped while _controller reports the chapter as complete,
		// but HP and skills are still refreshed.
		if (!_controller.ChapterComplete)
		{
			DisplayBattlePower();
			SetBattlePower();
		}
		SetHP();
		if (m_popCharcCtrl != null)
		{
			m_popCharcCtrl.UpdateCurrentDiaplay();
		}

		UpdateHeroSkills();
	}

	/// <summary>
	/// Builds one icon from the prefab, reset to zero local position and rotation and unit scale
	/// under the grid. The id is zero-padded, so nId 7 gives "BuffItem:7" with sprite
	/// "ico_buff_07", and nId 33 gives "ico_buff_33".
	/// </summary>
	private Toggle MakeBuffItem(Transform trnfParnt, int nId, bool bTimer = false)
	{
		var trnfBuffItem = Instantiate(m_trnfBuffItemPref, new Vector3(0, 0, 0), Quaternion.identity);
		trnfBuffItem.name = "BuffItem:" + nId;
		trnfBuffItem.SetParent(trnfParnt);
		trnfBuffItem.localEulerAngles = new Vector3(0, 0, 0);
		trnfBuffItem.localPosition = new Vector3(0, 0, 0);
		trnfBuffItem.localScale = new Vector3(1, 1, 1);

		trnfBuffItem.Find("Background").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "ico_buff_" + nId.ToString("00"));

		trnfBuffItem.Find("Label").gameObject.SetActive(bTimer);

		var toggle = trnfBuffItem.GetComponent<Toggle>();
		toggle.group = trnfParnt.GetComponent<ToggleGroup>();
		// The listener captures nId and reacts only when the toggle turns on, so turning off the
		// previous selection in the group does not redraw the panel.
		toggle.onValueChanged.AddListener((bool isOn) =>
		{
			if (isOn == true)
			{
				OnSelectBuffItem(nId);
			}
		});
		return toggle;
	}

	private void OnSelectBuffItem(int nId)
	{
		m_trnfPanelBuff.Find("ImageBuffInfo").gameObject.SetActive(true);
		var trnfBuffInfo = m_trnfPanelBuff.Find("ImageBuffInfo");
		var trnfBuffs = trnfBuffInfo.Find("Buffs");

		// The previous buff's text rows are cleared before the new ones are added, using the same
		// deferred-destroy pattern as UpdateBuffs.
		var nChildCount = trnfBuffs.childCount;
		for (int ch = 0; ch < nChildCount; ch++)
		{
			Destroy(trnfBuffs.GetChild(ch).gameObject);
		}

		// Title and description keys come from the padded id, so nId 7 reads "BUFF_TXT_07_01" and
		// "BUFF_TXT_07_02". Some cases below insert a value into the description with
		// string.Format.
		string strTitle = Config.instance.Dic["BUFF_TXT_" + nId.ToString("00") + "_01"];
		string strDesc = Config.instance.Dic["BUFF_TXT_" + nId.ToString("00") + "_02"];

		List<BaseBuff> listBuff = null;
		// The switch only picks the description argument and the list of buffs to print. The rows
		// themselves are built after it, in one of three layouts.
		switch (nId)
		{
			case 1:
				strDesc = string.Format(strDesc, Config.instance.SelectedPlayCharacter.CurrentFame.Title);
				listBuff = Config.instance.SelectedPlayCharacter.CurrentFame.FameBuffList;
				break;

			case 2:
				strDesc = string.Format(strDesc, Config.instance.SelectedPlayCharacter.CurrentAchieve.Title);
				listBuff = Config.instance.SelectedPlayCharacter.CurrentAchieve.AchieveBuffList;
				break;

			case 3:
				{
					var cVipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
					if (cVipLevel != null)
					{
						strDesc = string.Format(strDesc, cVipLevel.VipLevel);
						listBuff = cVipLevel.VipLevelBuffList;
					}
				}
				break;
			case 4:
				strDesc = string.Format(strDesc, Config.instance.Dic["S-BUFF_NAME_002"]);
				listBuff = Config.instance.SelectedPlayCharacter.BuffList.FindAll(x => x.AttrId == 17 || x.AttrId == 18);
				break;
			case 5:
				strDesc = string.Format(strDesc, Config.instance.Dic["S-BUFF_NAME_001"]);
				listBuff = Config.instance.SelectedPlayCharacter.BuffList.FindAll(x => x.AttrId == 29 || x.AttrId == 30);
				break;
			case 20:
				strDesc = string.Format(strDesc, Config.instance.Dic["S-BUFF_NAME_003"]);
				listBuff = Config.instance.SelectedPlayCharacter.BuffList.FindAll(x => x.AttrId == 13);
				break;
			case 32:
				strDesc = string.Format(strDesc, Config.instance.Dic["S-BUFF_NAME_006"]);
				listBuff = Config.instance.SelectedPlayCharacter.BuffList.FindAll(x => x.AttrId == 23 && x.BuffType == EnBuffType.UltimateSkill);
				break;
			case 33:
				strDesc = string.Format(strDesc, Config.instance.Dic["S-BUFF_NAME_005"]);
				listBuff = Config.instance.SelectedPlayCharacter.BuffList.FindAll(x => (x.AttrId == 17 || x.AttrId == 18) && x.BuffType == EnBuffType.UltimateSkill);
				break;
			case 34:
				strDesc = string.Format(strDesc, Config.instance.Dic["S-BUFF_NAME_004"]);
				listBuff = Config.instance.SelectedPlayCharacter.BuffList.FindAll(x => x.AttrId == 13 && x.BuffType == EnBuffType.UltimateSkill);
				break;
			case 6:
				var WorldBuffList = new List<BaseBuff>();
				WorldBuffList.Add(Config.instance.SelectedPlayCharacter.WorldBuff);
				listBuff = WorldBuffList;
				break;
			case 7:
				listBuff = Config.instance.SelectedPlayCharacter.ElixirList.FindAll(x => x.AttrId == 1);
				break;
			case 8:
				listBuff = Config.instance.SelectedPlayCharacter.ElixirList.FindAll(x => x.AttrId == 2);
				break;
			case 9:
				listBuff = Config.instance.SelectedPlayCharacter.ElixirList.FindAll(x => x.AttrId == 3);
				break;
			case 10:
				listBuff = Config.instance.SelectedPlayCharacter.ElixirList.FindAll(x => x.AttrId == 4);
				break;
			case 11:
				// The last elixir slot is listed by AttrId −1, and its rows use a fixed dictionary
				// label instead of the buff's Name.
				listBuff = Config.instance.SelectedPlayCharacter.ElixirList.FindAll(x => x.AttrId == -1);
				break;
			case 12:
				listBuff = Config.instance.SelectedPlayCharacter.GoldBuffList;
				break;
			case 13:
				listBuff = Config.instance.SelectedPlayCharacter.DiaBuffList;
				break;
			case 15:
				listBuff = Config.instance.Arena.ArenaWinnerBuffList;
				break;
			case 35:
				listBuff = Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList;
				break;
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
				listBuff = new List<BaseBuff>();
				listBuff.Add(Config.instance.SelectedPlayCharacter.FullMoonBuff);
				break;
			case 26:
				break;
			case 27:
				listBuff = Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList;
				break;

			default:
				break;

		}

		trnfBuffInfo.Find("TextBuffName").GetComponent<Text>().text = strTitle;
		trnfBuffInfo.Find("TextBuffDes").GetComponent<Text>().text = strDesc;

		// A guild row shows the guild buff definition's name and its multiplier as a percentage
		// gain, computed as (Value − 1) × 100. For example, a Value of 1.15 shows "15.00%".
		if (nId >= 16 && nId <= 19)
		{
			var buff = Config.instance.GuildBuffList.Find(x => x.BuffId == nId - 15);
			var trnfText = Instantiate(m_trnfBuffTxtPref, new Vector3(0, 0, 0), Quaternion.identity);
			trnfText.name = "BuffText:" + nId;
			trnfText.SetParent(trnfBuffs);
			trnfText.localEulerAngles = new Vector3(0, 0, 0);
			trnfText.localPosition = new Vector3(0, 0, 0);
			trnfText.localScale = new Vector3(1, 1, 1);

			trnfText.GetComponent<Text>().text = buff.Name;
			trnfText.Find("Text").GetComponent<Text>().text = ((Config.instance.SelectedPlayCharacter.GuildBuffList[nId - 16].Value - 1) * 100).ToString("0.00") + "%";
		}
		// 월드 버프
		else if (nId == 6)
		{
			var trnfText = Instantiate(m_trnfBuffTxtPref, new Vector3(0, 0, 0), Quaternion.identity);
			trnfText.name = "BuffText:" + nId;
			trnfText.SetParent(trnfBuffs);
			trnfText.localEulerAngles = new Vector3(0, 0, 0);
			trnfText.localPosition = new Vector3(0, 0, 0);
			trnfText.localScale = new Vector3(1, 1, 1);

			trnfText.GetComponent<Text>().text = Config.instance.Dic["W-BUFF_TXT_01"];
			// The world buff Value is printed directly as a percentage, with no conversion.
			trnfText.Find("Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.WorldBuff.Value.ToString("0.00") + "%";
		}
		else
		{
			// Every other id prints one row per buff in listBuff, with the value formatted by
			// Config.instance.FormatAttributeValue according to that buff's AttrId.
			for (int i = 0; i < listBuff.Count; i++)
			{
				var trnfText = Instantiate(m_trnfBuffTxtPref, new Vector3(0, 0, 0), Quaternion.identity);
				trnfText.name = "BuffText:" + nId;
				trnfText.SetParent(trnfBuffs);
				trnfText.localEulerAngles = new Vector3(0, 0, 0);
				trnfText.localPosition = new Vector3(0, 0, 0);
				trnfText.localScale = new Vector3(1, 1, 1);

				if (nId == 11)
				{
					trnfText.GetComponent<Text>().text = Config.instance.Dic["A02_TXT_168"];
				}
				else
				{
					trnfText.GetComponent<Text>().text = listBuff[i].Name;
				}
				trnfText.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listBuff[i].AttrId, listBuff[i].Value);
			}
		}
	}

	public void SendMoneyBuffUse(int nBuffId)
	{
		var moneyBuff = Config.instance.MoneyBuffList.Find(x => x.BuffId == nBuffId);

		// Buff id 1 is priced against TotalGold and every other id against Dia. If the funds are
		// short, a centre toast is shown and no request is sent.
		if (nBuffId == 1)
		{
			if (moneyBuff.Price > Config.instance.SelectedPlayCharacter.TotalGold)
			{
				DisplayToastMessage(Config.instance.Dic["A06_TXT_009"], 0, ToastPosition.Center);
				return;
			}
		}
		else
		{
			if (moneyBuff.Price > Config.instance.SelectedPlayCharacter.Dia)
			{
				DisplayToastMessage(Config.instance.Dic["A02_TXT_062"], 0, ToastPosition.Center);
				return;
			}
		}
		// SaveCurrentBattlePower is called only once the price check passes, right before the use
		// request goes through _controller.
		SaveCurrentBattlePower();

		_controller.SendMoneyBuffUse(nBuffId);
	}

	/// <summary>
	/// A completed money-buff use is handled by rebuilding the whole buff strip.
	/// </summary>
	public void UpdateMoneyBuffUse()
	{
		UpdateBuffs();
	}

	public void UpdateHeroSkills()
	{
		// Only hero gear equipped in slot id 6 decides whether skills are usable. The matching
		// Gear definition is looked up by GearId to read IsUltimateGear.
		var equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.HeroGear.EquippedSlotId == 6);
		AccountHeroSkill accountHeroSkill = null;
		Gear gear = null;
		bool isWearable = true;

		if (equippedHeroGear != null)
		{
			isWearable = Config.instance.SelectedPlayCharacter.IsWearable(equippedHeroGear.HeroGear);
			gear = Config.instance.GearList.Find(id => id.GearId == equippedHeroGear.HeroGear.GearId);
		}

		// The action-button sprite name is built from ParentHeroId − 1, followed by "1" for an
		// even GearType or "0" otherwise, including when no gear is equipped. For example,
		// ParentHeroId 3 with GearType 4 gives "b_sk_21".
		string nextResourceName = "b_sk_" + Convert.ToString(Config.instance.SelectedPlayCharacter.ParentHeroId - 1);
		int skillSlotCount = Config.instance.SelectedPlayCharacter.GetSkillSlotCount();
		// The first pass shows the first GetSkillSlotCount buttons, with their icons hidden, and
		// hides the rest of the four. The second pass fills in icons only for learned skills.
		for (int i = 0; i < 4; ++i)
		{
			if (i < skillSlotCount)
			{
				m_trnfPanelMenuRightBottom2.Find("ButtonSkill" + i).gameObject.SetActive(true);
				m_trnfPanelMenuRightBottom2.Find("ButtonSkill" + i + "/Image").gameObject.SetActive(false);
			}
			else
			{
				m_trnfPanelMenuRightBottom2.Find("ButtonSkill" + i).gameObject.SetActive(false);
			}
		}

		if (equippedHeroGear != null && equippedHeroGear.HeroGear.GearType % 2 == 0)
			nextResourceName += "1";
		else
			nextResourceName += "0";

		for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
		{
			accountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];

			// A skill is shown only once TotalLevel reaches its RequiredHeroLevel and it has a
			// slot (SlotId of 0 or more). Its icon name pads the id, so skill 7 loads "sk_007".
			if ((accountHeroSkill.HeroSkill.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel) && (accountHeroSkill.SlotId > -1))
			{
				var skillItem = m_trnfPanelMenuRightBottom2.Find("ButtonSkill" + accountHeroSkill.SlotId);
				skillItem.gameObject.SetActive(true);
				skillItem.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + accountHeroSkill.HeroSkillId.ToString("000"));

				// The button is dimmed to 30 % alpha and made non-interactable if any of these
				// holds: no slot-6 gear, the gear is not wearable, it has no Gear definition, or
				// the skill is ultimate but the gear is not ultimate gear.
				if (equippedHeroGear == null || isWearable == false || gear == null || (accountHeroSkill.HeroSkill.IsUltimateSkill == true && gear.IsUltimateGear == false))
				{
					skillItem.GetComponent<Button>().interactable = false;
					skillItem.Find("Image").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
				}
				else
				{
					skillItem.GetComponent<Button>().interactable = true;
					skillItem.Find("Image").GetComponent<Image>().color = new Color(1f, 1f, 1f);
				}
				skillItem.Find("Image").gameObject.SetActive(true);
			}
		}

		m_trnfPanelMenuRightBottom2.Find("ButtonAction/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_skills", nextResourceName);

	}

	#endregion
}

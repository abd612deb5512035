using System;
using System.IO;
using System.Linq;
using StandIn.Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// One run of the game for the tests, as the start (example/) runs it: the stand-in servers with the tests'
// data, the scene table, scene 0, and the player's steps from a fresh install to the town with a new hero.
// The engine is one per process, so every test that plays runs in this collection, one after another.
public class Town : IDisposable
{
	public readonly StandInServers Servers;
	// How many exceptions the scripts had thrown when the hero reached the town (EngineHost.Exceptions[0..n)).
	public readonly int BootExceptions;

	public Town()
	{
		Servers = Program.Start(Path.Combine(AppContext.BaseDirectory, "testdata"), "Tester");
		RunUntil(() => Player.InTown, 1500);
		// The hero's PlayerControl starts on the frame after the one he appears in.
		Program.RunFrame();
		BootExceptions = EngineHost.Exceptions.Count;
	}

	// Runs frames, the player's hands included, until the condition holds or the frames run out.
	public bool RunUntil(Func<bool> condition, int nFrames)
	{
		for (int i = 0; i < nFrames && !condition(); i++)
			Program.RunFrame();
		return condition();
	}

	// The game server got the command (its nFrom-th or a later one) within nFrames.
	public bool Sent(string sCommand, int nFrom, int nFrames = 100)
	{
		var received = Servers.Game.Received;
		return RunUntil(() => { lock (received) return received.LastIndexOf(sCommand) >= nFrom; }, nFrames);
	}

	// A main quest of the tests' data's texts in chapter 1, its objective done or not, handed in at the given NPC.
	public static MainQuest MainQuest(int nMainQuestId, bool bObjectiveCompleted, int nCompleteNpcId = 0)
	{
		return new MainQuest(nMainQuestId, 1, bObjectiveCompleted, false, 0, "", "DATA_MAINQUEST_1", "", "DATA_MAINQUEST_1", "", "DATA_MAINQUEST_1",
			0, 1, 0, 0, 0, 0, nCompleteNpcId, "", "DATA_MAINQUEST_1", 10, 10, 0, 0, 0, 0, 1, 0, 0, 1, 0);
	}

	// Presses a button of the HUD (under "Canvas", at the path the code finds it).
	public static void PressHud(string sPath)
	{
		GameObject.Find("Canvas").transform.Find(sPath).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}

	// A toast with the text is up (a copy of the gui_toast bundle's blank Toast prefab).
	public static bool ToastShown(string sText)
	{
		return UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(a => a.name.StartsWith("gui_toast:") && a.text == sText);
	}

	// The bottom menu's shop hub, and its store button nNpc (0 variety, 1 luxury).
	public static void OpenStore(int nNpc)
	{
		PressHud("PanelMenuBottom/Default/ButtonMenuMarket");
		GameObject.Find("PanelPopupShop").transform.Find("PopupBackground/ImageFrontMenu/ButtonNpc" + nNpc).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}

	// Runs frames until the loading mark (Canvas2/Loading) is down: a popup that asks the server first is ready.
	public bool Loaded()
	{
		return RunUntil(() => !GameObject.Find("Canvas2").transform.Find("Loading").gameObject.activeSelf, 100);
	}

	// The luxury store from the hub, once its goods have come.
	public Transform OpenLuxuryShop()
	{
		OpenStore(1);
		Assert.True(Loaded());
		return GameObject.Find("PanelPopupLuxuryShop").transform;
	}

	// The rewards popup at a tab, by its left menu's toggle (the prefab wires it to OnValueChangedLeftMenu).
	public PopupRewardControl OpenRewards(int nTab)
	{
		// A popup closed by the test before is gone at the end of its frame, before the player's next tap.
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<PopupRewardControl>() == null, 100));
		PressHud("PanelMenuRightTop/Grid/ButtonMenuRewards");
		// The popup is ready once the loading mark is down (after the product list and the store's init).
		Assert.True(Loaded());
		PopupRewardControl popup = UnityEngine.Object.FindObjectOfType<PopupRewardControl>();
		popup.transform.Find("PopupBackground/Toggles/Toggle" + nTab).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		return popup;
	}

	// Opens the bag by the HUD's bag button and taps the slot (on its page, Grid<slot / 20>, once built: every fifth slot
	// gets its listener a frame after it appears); returns the item's info popup.
	public PopupCharacterPopupControl TapBagSlot(int nSlotNo)
	{
		PressHud("PanelMenuBottom/Default/ButtonMenuInventory");
		Transform bag = GameObject.Find("PanelPopupCharacter").transform.Find("PopupBackground/Display1/ImageInventory/List/Grid" + nSlotNo / 20);
		RunUntil(() => bag.Find("InvenItem" + (nSlotNo / 20 * 20 + 19).ToString("000")) != null, 60);
		RunUntil(() => false, 1);
		bag.Find("InvenItem" + nSlotNo.ToString("000")).GetComponent<UnityEngine.UI.Button>().OnPointerClick(null);
		return UnityEngine.Object.FindObjectOfType<PopupCharacterPopupControl>();
	}

	// The item info's button at the path under EquipmentInfo, pressed as it shows.
	public static void PressInfo(PopupCharacterPopupControl info, string sPath)
	{
		UnityEngine.UI.Button button = info.transform.Find("EquipmentInfo/" + sPath).GetComponent<UnityEngine.UI.Button>();
		Assert.True(button.gameObject.activeInHierarchy, sPath + " shows");
		button.onClick.Invoke();
	}

	// The player's tap on the screen where the object shows: a press on the touch panel, the mouse down there for a
	// frame, the release (the panel's click), and the frame that reads the click.
	public void Tap(Transform trnf)
	{
		PanelTouch panel = UnityEngine.Object.FindObjectOfType<PanelTouch>();
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		panel.OnPointerDown(pointer);
		Input.mousePosition = Camera.main.WorldToScreenPoint(trnf.position);
		Input.mouseButtonsDown = new[] { 0 };
		RunUntil(() => false, 1);
		Input.mouseButtonsDown = new int[0];
		panel.OnPointerUp(pointer);
		RunUntil(() => false, 1);
	}

	// Back from an instance: the town is loaded, its controller runs and the hero stands in it.
	public bool BackInTown()
	{
		return RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Town"
			&& !UnityEngine.Object.FindObjectOfType<GameUI>().IsSceneChanging
			&& InGameController.Inst is TownController && GameObject.Find("Player") != null, 600);
	}

	public void Dispose()
	{
		Servers.Dispose();
		Directory.Delete(Application.persistentDataPath, true);
	}
}

[CollectionDefinition("Town")]
public class TownCollection : ICollectionFixture<Town>
{
}

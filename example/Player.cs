// The player's hands: presses the buttons of the Intro screens as they come up, from the first start's
// permission popup through guest login, server pick and creating a hero, to entering the town.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	public static string HeroName;

	// The hero stands in the town.
	public static bool InTown { get; private set; }

	// Each step: the button's path under the Intro canvas; pressed once it shows, then the next step waits.
	static readonly string[] s_steps =
	{
		"AccessAuthority/PopupBackground/Button",
		"LanguageSelectBackground/LanguageSelect/ImageBackground/Viewport/Content/*",
		"LanguageSelectBackground/LanguageSelect/ImageConfirm/ImageButtonOk",
		"/IntroMovie",
		"Agreement/Background/Agreement1/Toggle",
		"Agreement/Background/Agreement2/Toggle",
		"Agreement/Background/Button",
		"Login/Group/ButtonGuest",
		"MainLobby/Server/Button",
		"Server/Background/ServerList/Content/*/Button",
		"MainLobby/GameStart",
		"CharacterCreate/TextNickname=",
		"CharacterCreate/CreateButton",
	};
	static int s_nStep;

	public static void Play()
	{
		if (!InTown && SceneManager.GetActiveScene().name == "Town" && GameObject.Find("Player") != null)
		{
			InTown = true;
			Console.WriteLine("[Player] in the town as " + HeroName);
		}
		// Touches reach nothing while the screen's event system is off.
		if (s_nStep >= s_steps.Length || EventSystem.current == null || !EventSystem.current.enabled)
			return;
		GameObject goCanvas = GameObject.Find("Canvas");
		string[] step = s_steps[s_nStep].Split('=');
		Transform button = step[0].StartsWith("/") ? Root(step[0].Substring(1))
			: goCanvas == null ? null : Find(goCanvas.transform, step[0]);
		if (button == null || !button.gameObject.activeInHierarchy)
			return;
		s_nStep++;
		if (step.Length > 1)
		{
			// A step "path=" types the hero's name into that input field.
			Console.WriteLine("[Player] type " + HeroName);
			button.GetComponent<InputField>().text = HeroName;
			return;
		}
		Console.WriteLine("[Player] press " + step[0]);
		Selectable selectable = button.GetComponent<Selectable>();
		if (selectable is Toggle)
			((Toggle)selectable).OnPointerClick(null);
		else
			((Button)selectable).OnPointerClick(null);
	}

	static Transform Root(string sName)
	{
		GameObject go = GameObject.Find(sName);
		return go == null ? null : go.transform;
	}

	// A path under the canvas; a "*" part is the first child that shows.
	static Transform Find(Transform canvas, string sPath)
	{
		Transform current = canvas;
		foreach (string sPart in sPath.Split('/'))
		{
			if (current == null)
				return null;
			if (sPart != "*")
			{
				current = current.Find(sPart);
				continue;
			}
			Transform parent = current;
			current = null;
			for (int i = 0; i < parent.childCount && current == null; i++)
				if (parent.GetChild(i).gameObject.activeInHierarchy)
					current = parent.GetChild(i);
		}
		return current;
	}
}

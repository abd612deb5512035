// The player's hands: presses the buttons of the Intro screens as they come up, from the first start's
// permission popup through guest login, server pick and creating a hero, to entering the town.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	public static string HeroName;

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
	};
	static int s_nStep;

	public static void Play()
	{
		if (s_nStep >= s_steps.Length)
			return;
		GameObject goCanvas = GameObject.Find("Canvas");
		Transform button = s_steps[s_nStep].StartsWith("/") ? Root(s_steps[s_nStep].Substring(1))
			: goCanvas == null ? null : Find(goCanvas.transform, s_steps[s_nStep]);
		if (button == null || !button.gameObject.activeInHierarchy)
			return;
		Console.WriteLine("[Player] press " + s_steps[s_nStep]);
		Selectable selectable = button.GetComponent<Selectable>();
		if (selectable is Toggle)
			((Toggle)selectable).OnPointerClick(null);
		else
			((Button)selectable).OnPointerClick(null);
		s_nStep++;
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

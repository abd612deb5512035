/*
 * Unity view for the Ankou Tomb scene. Awake builds the AnkouTombController, whose constructor
 * already sends the enter request, and Start registers the game UI's handlers with it after the
 * base start. The controller calls back here to set up panels once entry succeeds and to run the
 * timed clear sequence.
 */
using System.Collections;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using UnityEngine;

public class AnkouTombView : InGame
{
	private AnkouTombController _controller;
	public override IViewController Controller
	{
		get { return _controller; }
		protected set { _controller = value as AnkouTombController; }
	}

	public override void Awake()
	{
        #region Ui Fixed
	    Controller = new AnkouTombController(this);
        #endregion
	}

	protected override void Start()
	{
		base.Start();
		_gameUI.RegisterHandlers(_controller);
	}

	public void Initialize()
	{
		_gameUI.ShowRightBottomBattleMenu(true);
		_gameUI.InitializeCharacterInfo();
		_gameUI.ShowQuestInfo(false);
		_gameUI.ShowAutoPlayerButton(true);
		_gameUI.ShowRightTopMenu(false);
		_gameUI.ShowLeftTopMenu(false);
		_gameUI.OpenDungeonPanel(PlayerLocation.AnkouTomb);
		_gameUI.IsMovable = true;
	}

	public void UpdateAnkouTombEnter(AnkouTombEnterResponseBody body)
	{
		_gameUI.m_popTrainingCtrl.UpdateAnkouTombEnter(body);
	}

	/// <summary>
	/// Runs as a coroutine started by name from the controller. The popup is cleared, the win
	/// animation triggers on the GameObject named Player after one second, and the clear result
	/// appears two seconds after that.
	/// </summary>
	public IEnumerator DungeonClear(SEBAnkouTombClearEventBody body)
	{
		gameUI.ClearPopup();
		yield return new WaitForSeconds(1);
		GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");
		yield return new WaitForSeconds(2);
		gameUI.DisplayDungeonClear(body, false, 0f);
	}

	public override void PlayStartBGM()
	{
		PlayBGM("BGM_A_TombOfAnkou", true);
	}
}
